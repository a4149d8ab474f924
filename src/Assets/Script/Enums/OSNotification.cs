using UnityEngine;

/// <summary>
/// NotDetermined is 0, so an unset value means the must-prompt state.
/// </summary>
public enum OSNotificationPermission {
  NotDetermined, // Must prompt user
  Denied,        // They rejected prompt and/or turned off in setting
  Authorized     // Accepted prompt and/or has it on in settings to get notifications to alert / badge / sound
}
