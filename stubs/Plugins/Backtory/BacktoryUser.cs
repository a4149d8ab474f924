// Stands in for the Backtory SDK's user accounts: kept in a JSON file (AccountsFile) and really checked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Backtory.Core.Public
{
    public class BacktoryUser
    {
        // Accounts file: env VV_ACCOUNTS, else accounts.json in the current folder.
        public static string AccountsFile = Environment.GetEnvironmentVariable("VV_ACCOUNTS") ?? "accounts.json";

        public string UserId { get; set; }
        public string Username { get; set; }
        public string Email { get; set; }
        public bool Guest { get; set; }
        public string Password { get; set; }

        public class GuestCompletionParam
        {
            public string NewUsername;
            public string NewPassword;
            public string Email;
        }

        internal class Accounts
        {
            public string Current { get; set; }
            public List<BacktoryUser> Users { get; set; } = new List<BacktoryUser>();
            public BacktoryUser Named(string name) { return Users.Find(u => u.Username == name); }
            public BacktoryUser ById(string id) { return Users.Find(u => u.UserId == id); }
        }

        static Accounts Load() { return File.Exists(AccountsFile) ? JsonSerializer.Deserialize<Accounts>(File.ReadAllText(AccountsFile)) : new Accounts(); }
        static void Save(Accounts a) { File.WriteAllText(AccountsFile, JsonSerializer.Serialize(a, new JsonSerializerOptions { WriteIndented = true })); }

        // Runs a request against the accounts file on a later frame; the step returns the answer code and saves the file when it changed something.
        static void Request(string what, Action<IBacktoryResponse<BacktoryUser>> callback, Func<Accounts, int> step)
        {
            UnityEngine.Engine.Post(() =>
            {
                Accounts a = Load();
                int code = step(a);
                if (code == 200) Save(a);
                UnityEngine.Engine.Log("[backtory] " + what + " -> " + code);
                if (callback != null) callback(new BacktoryResponse<BacktoryUser>(code, code == 200 ? a.ById(a.Current) : null));
            });
        }

        public static BacktoryUser CurrentUser { get { Accounts a = Load(); return a.ById(a.Current); } }

        public static void LoginInBackground(string username, string password, Action<IBacktoryResponse<BacktoryUser>> callback)
        {
            Request("login " + username, callback, a =>
            {
                BacktoryUser u = a.Named(username);
                if (u == null || u.Password != password) return 401;
                a.Current = u.UserId;
                return 200;
            });
        }

        public static void LoginAsGuestInBackground(Action<IBacktoryResponse<BacktoryUser>> callback)
        {
            Request("guest login", callback, a =>
            {
                string id = Guid.NewGuid().ToString("N");
                a.Users.Add(new BacktoryUser { UserId = id, Username = "guest_" + id.Substring(0, 8), Guest = true, Password = id });
                a.Current = id;
                return 200;
            });
        }

        public static void ForgotPasswordInBackground(string username, Action<IBacktoryResponse<BacktoryUser>> callback)
        {
            Request("forgot password " + username, callback, a =>
            {
                BacktoryUser u = a.Named(username);
                if (u == null) return 404;
                UnityEngine.Engine.Log("[backtory] password reset mail sent to " + u.Email);
                return 200;
            });
        }

        public static void LogoutInBackground()
        {
            Request("logout", null, a => { a.Current = null; return 200; });
        }

        // Registers this user (Username, Email, Password) and signs it in.
        public void RegisterInBackground(Action<IBacktoryResponse<BacktoryUser>> callback)
        {
            Request("register " + Username, callback, a =>
            {
                if (a.Named(Username) != null) return 409;
                a.Users.Add(new BacktoryUser { UserId = Guid.NewGuid().ToString("N"), Username = Username, Email = Email, Password = Password });
                a.Current = a.Named(Username).UserId;
                return 200;
            });
        }

        // Saves this user's e-mail; another account holding it -> 409.
        public void UpdateUserInBackground(Action<IBacktoryResponse<BacktoryUser>> callback)
        {
            Request("update " + Username, callback, a =>
            {
                BacktoryUser u = a.ById(UserId);
                if (u == null) return 404;
                if (a.Users.Exists(o => o != u && !string.IsNullOrEmpty(Email) && o.Email == Email)) return 409;
                u.Email = Email;
                return 200;
            });
        }

        public void ChangePasswordInBackground(string oldPassword, string newPassword, Action<IBacktoryResponse<BacktoryUser>> callback)
        {
            Request("change password " + Username, callback, a =>
            {
                BacktoryUser u = a.ById(UserId);
                if (u == null) return 404;
                if (u.Password != oldPassword) return 403;
                u.Password = newPassword;
                return 200;
            });
        }

        // Turns this guest account into a registered one.
        public void CompleteRegistrationInBackgrond(GuestCompletionParam param, Action<IBacktoryResponse<BacktoryUser>> callback)
        {
            Request("complete registration " + param.NewUsername, callback, a =>
            {
                BacktoryUser u = a.ById(UserId);
                if (u == null || !u.Guest) return 400;
                if (a.Named(param.NewUsername) != null) return 409;
                u.Username = param.NewUsername;
                u.Password = param.NewPassword;
                u.Email = param.Email;
                u.Guest = false;
                return 200;
            });
        }
    }
}
