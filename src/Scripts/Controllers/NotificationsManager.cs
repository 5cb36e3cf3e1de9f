/*
 * Shows a settings-driven popup on the home screen at most once per reference code. The popup
 * needs its show flag on, the app version within optional min and max bounds, and a reference code
 * different from the one GameDataManager last recorded. Its text and two call-to-action blocks are
 * read from further keyed settings.
 */
using UnityEngine;

public class NotificationsManager {

  SettingsManager _settingsManager;
  GameDataManager _gameDataManager;
  VersionManager _versionManager;

  public NotificationsManager(SettingsManager settingsManager, GameDataManager gameDataManager, VersionManager versionManager)
  {
    _settingsManager = settingsManager;
    _gameDataManager = gameDataManager;
    _versionManager = versionManager;
  }

  public void OnHomeScreen()
  {
    if(_TestIfPopupRequired())
    {
      EventHandler.PostNotification("ShowNotificationPopup", _CreatePopupConfig());
      // Recording the reference code after posting is what stops the same popup reappearing on the
      // next home screen visit.
      _gameDataManager.lastestViewedPopupRef = _settingsManager.GetValue<string>("POPUP_REF_CODE");
    }
  }

  private bool _TestIfPopupRequired()
  {
    bool isEnabled = _settingsManager.GetValue<string>("POPUP_SHOW").ToLower() == "y";
    if(!isEnabled) return false;

    float minVersion = _settingsManager.GetValue<float>("POPUP_MIN_VERSION");
    float maxVersion = _settingsManager.GetValue<float>("POPUP_MAX_VERSION");
    float appVersion = _versionManager.appVersionNumber;

    // A bound of 0 disables that check; e.g. min 1.2, max 0 and app 1.5 pass both checks.
    bool validMinVersion = minVersion == 0 || appVersion >= minVersion;
    bool validMaxVersion = maxVersion == 0 || appVersion <= maxVersion;

    string lastestViewedPopupRef = _gameDataManager.lastestViewedPopupRef;
    string newPopupRef = _settingsManager.GetValue<string>("POPUP_REF_CODE");

    if(validMinVersion && validMaxVersion && lastestViewedPopupRef != newPopupRef) return true;
    return false;
  }

  private NotificationUIConfig _CreatePopupConfig()
  {
    return new NotificationUIConfig() {
      title = _settingsManager.GetValue<string>("POPUP_TITLE"),
      subtitle = _settingsManager.GetValue<string>("POPUP_SUBTITLE"),
      copy = _settingsManager.GetValue<string>("POPUP_COPY"),
      cta1 = _CreatePopupCTAConfig(1),
      cta2 = _CreatePopupCTAConfig(2)
    };
  }

  private NotificationUICTAConfig _CreatePopupCTAConfig(int num)
  {
    NotificationUICTAConfig cta = new NotificationUICTAConfig();
    // Keys get the CTA number appended, e.g. POPUP_SHOW_CTA_2; the other fields stay unset unless
    // the flag is y in any case.
    cta.show = _settingsManager.GetValue<string>("POPUP_SHOW_CTA_" + num).ToLower() == "y";
    if(cta.show)
    {
      cta.title = _settingsManager.GetValue<string>("POPUP_CTA_TITLE_" + num);
      cta.copy = _settingsManager.GetValue<string>("POPUP_CTA_COPY_" + num);
      cta.url = _settingsManager.GetValue<string>("POPUP_CTA_URL_" + num);
      cta.linkLabel = _settingsManager.GetValue<string>("POPUP_CTA_LINK_LABEL_" + num);
    }
    return cta;
  }
}
