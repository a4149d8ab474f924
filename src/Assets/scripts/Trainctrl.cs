/*
 * Tracks the player's tutorial progress through a fixed ordered list of training keys, saved in
 * PlayerPrefs. InitTrainginState must run first, because lookups depend on TrLevelSort.
 * StartTraining opens a step only if it is at or before the current one. GoTraing sets up a
 * training match, NewResult counts correct actions, and CheckEndTR or SkipTrain complete the step.
 * CompleteLevel advances the saved key, and the END_TRAINING step asks the server for a reward.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Text;
using System;

using Backtory.Core.Public;
using RestSharp;
using System.Collections.Generic;

public class Trainctrl : MonoBehaviour
{
    public static Trainctrl INS;

    /// <summary>
    /// Current step; a chosen step is reachable when its index is not above this one's.
    /// </summary>
    TrainLevelKey CurTrainig_Key;
    /// <summary>
    /// Correct actions needed to finish a step, set to 3 or 1 by GoTraing.
    /// </summary>
    int maxTrue = 3;
    int curTrue = 0;
    /// <summary>
    /// Attempts in the current match; once there are more than three times maxTrue, the skip button
    /// appears.
    /// </summary>
    public int curTray = 0;
    List<TrainLevelKey> TrLevelSort = new List<TrainLevelKey>();
    void Awake()
    {
        INS = this;
    }

    /// <summary>
    /// Linear search returning the index of key in TrLevelSort, or -1 when it is absent, as for
    /// Level_UP.
    /// </summary>
    public int GetTrKeyLevel(TrainLevelKey key)
    {
        int level = -1;
        for (int i = 0; i < TrLevelSort.Count; i++)
        {
            if (TrLevelSort[i] == key)
            {
                level = i;
            }
        }
        return level;
    }
    public void SaveTrState()
    {
        PlayerPrefs.SetString("CurTrainig_Key", CurTrainig_Key.ToString());
    }
    public void GetTrState()
    {
        // Defaults to the first step when nothing is saved; TrLevelSort must already be filled,
        // since index 0 supplies that default.
        CurTrainig_Key = (TrainLevelKey)System.Enum.Parse(typeof(TrainLevelKey), PlayerPrefs.GetString("CurTrainig_Key", TrLevelSort[0].ToString()));
    }
    public void InitTrainginState()
    {
        TrLevelSort.Add(TrainLevelKey.SRV_TR);
        TrLevelSort.Add(TrainLevelKey.RSV_TR);
        TrLevelSort.Add(TrainLevelKey.PAS_TR);
        TrLevelSort.Add(TrainLevelKey.SPK_TR);
        TrLevelSort.Add(TrainLevelKey.BLK_TR);
        TrLevelSort.Add(TrainLevelKey.END_TRAINING);
        TrLevelSort.Add(TrainLevelKey.TAKE_REWARD_TRAINING);
        GetTrState();
        UpdateState();
    }
    /// <summary>
    /// Hides the progress menu once the reward step is reached; otherwise it redraws the menu at
    /// the current index.
    /// </summary>
    public void UpdateState()
    {
        if (CurTrainig_Key == TrainLevelKey.TAKE_REWARD_TRAINING)
        {
            WindowsCtrl.Ins.Train_Menu_Draw.gameObject.SetActive(false);
        }
        else
        {
            WindowsCtrl.Ins.Train_Menu_Draw.Sync(GetTrKeyLevel(CurTrainig_Key));
        }
    }

    public bool ISEND()
    {
        return CurTrainig_Key == TrainLevelKey.TAKE_REWARD_TRAINING;

    }
    /// <summary>
    /// Example: at PAS_TR (index 2), choosing RSV_TR (1) replays it, while choosing SPK_TR (3) is
    /// ignored.
    /// </summary>
    public void StartTraining(TrainLevelKey Key)
    {
        int Now = GetTrKeyLevel(CurTrainig_Key);
        int GoLevel = GetTrKeyLevel(Key);
        if (GoLevel <= Now)
        {
            if (Key == TrainLevelKey.END_TRAINING)
            {
                GetReward();
            }
            else
            {
                GoTraing(Key);
            }


        }
    }
    public void ShowMessage(TrainLevelKey Key)
    {
        for (int i = 0; i < ButtonHandler.INS.AllTrain.Count; i++)
        {
            ButtonHandler.INS.AllTrain[i].gameObject.SetActive(ButtonHandler.INS.AllTrain[i].Key == Key);
            ButtonHandler.INS.AllTrain[i].Cur = 0;
            if (ButtonHandler.INS.AllTrain[i].Key == Key)
                ButtonHandler.INS.AllTrain[i].ShowIndex(0);
        }
    }

    public void EndMSG(TrainLevelKey Key)
    {
        Game_handlr.Ins.StartTrainingMatch(Key);
		ButtonHandler.INS.ResultShow.show(curTrue, maxTrue);
      
    }

    public void GoTraing(TrainLevelKey Key)
    {
        // Level_UP starts nothing here.
        if (Key == TrainLevelKey.Level_UP)
        {
            return;
        }
        // The block step needs a single correct action; every other step needs three.
        if (Key == TrainLevelKey.BLK_TR)
        {
            maxTrue = 1;
        }
        else
        {
            maxTrue = 3;
        }
        Game_handlr.Ins.TrainigKey = Key;
        Game_handlr.Ins.PlayedMatch = new Match();
        Game_handlr.Ins.PlayedMatch.home = MainMenuCtrl.Ins.user.id;
        Game_handlr.Ins.PlayedMatch.away = MainMenuCtrl.Ins.user.id;
        Game_handlr.Ins.homefan = 0;
        Game_handlr.Ins.Awayfan = 0;
        MainMenuCtrl.Ins.user.teamdata.SyncWitchArange(MainMenuCtrl.Ins.user.arange);
        Game_handlr.Ins.CurTorID = "-1";
        WindowsCtrl.Ins.StartMatch();
        Game_handlr.Ins.SetupGame(
                                            MainMenuCtrl.Ins.user.teamdata,
                                            MainMenuCtrl.Ins.user.teamdata,
                                            MatchType.training,
                                            MainMenuCtrl.Ins.server.matchpoint,
                                            TeamName.HomeTeam, IsHomeIsMy: true);



        // The counters are reset after setup, so the new match counts from zero.
        curTrue = 0;
        curTray = 0;

    }
    /// <summary>
    /// Moves progress to the step after key only if that step lies beyond the current one, so
    /// replaying an earlier step keeps progress. Example: at SPK_TR (3), completing RSV_TR gives 2,
    /// which is not above 3, so nothing changes.
    /// </summary>
    public void CompleteLevel(TrainLevelKey key)
    {
        int Now = GetTrKeyLevel(CurTrainig_Key);
        int GoLevel = GetTrKeyLevel(key) + 1;
        if (GoLevel > Now)
        {
            PlayerPrefs.SetString("CurTrainig_Key", TrLevelSort[GoLevel].ToString());
            CurTrainig_Key = TrLevelSort[GoLevel];
            UpdateState();
        }
        WindowsCtrl.Ins.GoMenuFromGamePlay();
    }

    /// <summary>
    /// Calls the end_training cloud function for the reward. Any successful response completes
    /// END_TRAINING. A notvalid body shows a warning instead of a reward. Otherwise the coin and
    /// gem amounts from the JSON are added and shown.
    /// </summary>
    public void GetReward()
    {
        WindowsCtrl.Ins.loading.StartLoading();
        JsonObject param = new JsonObject();
        param.Add("id", MainMenuCtrl.Ins.user.id);
        BacktoryCloudcode.RunInBackground<string>("end_training", param, backtoryResponse =>
        {
            WindowsCtrl.Ins.loading.End();
            gameObject.SetActive(true);
            if (backtoryResponse.Successful)
            {
                SimpleJSON.JSONNode Data = SimpleJSON.JSONNode.Parse(backtoryResponse.Body);
                CompleteLevel(TrainLevelKey.END_TRAINING);
                if (backtoryResponse.Body != "notvalid")
                {
                    int coin = Data["coin"].AsInt;
                    int gem = Data["gem"].AsInt;
                    MainMenuCtrl.Ins.AddTimingCoin(coin);
                    MainMenuCtrl.Ins.AddTimingGEM(gem);
                    WindowsCtrl.Ins.Prize.show(coin, gem, true);
                    WindowsCtrl.Ins.GoHome();
                }
                else
                {
                    WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, "شما یک بار جایزه تمرین را دریافت کردید", MsgBoxType.warning, gameObject, true);
                }
            }
            else
            {
                WindowsCtrl.Ins.msgctrl.ShowMessage(string.Empty, MeldarioMultiLanguage.INS.LanguageCenter.GetKey("msg_networkproblem"), MsgBoxType.warning, gameObject, true);
            }
        });
    }

	/// <summary>
	/// Only correct results are counted and shown.
	/// </summary>
	public void NewResult(bool res,TrainLevelKey key)
	{
		if(res)
		{
			curTrue++;
			ButtonHandler.INS.ResultShow.show(curTrue,maxTrue);
		}
	}

    /// <summary>
    /// Once correct actions reach maxTrue, the game returns to the menu and the step is completed.
    /// </summary>
    public void CheckEndTR(TrainLevelKey key)
    {
        if (curTrue >= maxTrue)
        {
            WindowsCtrl.Ins.GoMenuFromGamePlay();
            CompleteLevel(key);
        }
    }

    public void SkipTrain()
    {
        WindowsCtrl.Ins.GoMenuFromGamePlay();
        CompleteLevel(Game_handlr.Ins.TrainigKey);
    }
    /// <summary>
    /// Example: with maxTrue 3, the skip button shows on the tenth attempt.
    /// </summary>
    public void NewTray()
    {
        curTray++;
        if (curTray > (maxTrue * 3))
        {
            ButtonHandler.INS.SkipTrainBtn.gameObject.SetActive(true);
        }
    }
}
