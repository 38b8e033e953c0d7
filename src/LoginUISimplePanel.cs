/*
 * Simple start screen. Start applies standAlone to the GameManager flags and picks which panel
 * shows; when more games are not available it hides the third button and moves the other two. Init
 * labels the account button with the first saved user's or the guest's alias and server. StartGame
 * and BDUser route through GameLogin, but when no user is saved and the tip is not marked shown,
 * UIComfirmPanel's tip appears first and the answer is recorded in PlayerPrefs. Show and Hide fade
 * the canvas group with sine and cosine curves over fadeTime.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoginUISimplePanel : MonoBehaviour {
    /// <summary>
    /// PlayerPrefs key that holds 1 once the tip has been answered.
    /// </summary>
    private const string SHOW_BD_KEY = "hasShowStandaloneTip_key";

    public CanvasGroup cg;
    public Text bdzhBttLabel;

    public float fadeTime = 0.5f;
    public string bdzhBttLabelTipKey = "login.ui.label.bdzh";
    public string standAloneTipKey = "standalone.bdTip";

    public bool standAlone;
    public GameObject zhPanel;
    public GameObject standAlonePanel;

    public GameObject[] btts;
    /// <summary>
    /// Target positions for btts[0] and btts[1] when btts[2] is hidden; btts needs three entries
    /// and this array needs two.
    /// </summary>
    public Transform[] noMoreGamePoses;

    private void Start() {
        GameManager.noUserId = standAlone;
        GameManager.onlyStandalone = standAlone;

        if(standAlone) {
            standAlonePanel.SetActive(true);
            zhPanel.SetActive(false);
        } else {
            standAlonePanel.SetActive(false);
            zhPanel.SetActive(true);

            if(!AndroidIapStore.hasMoreGames) {
                btts[2].SetActive(false);
                btts[0].transform.position = noMoreGamePoses[0].position;
                btts[1].transform.position = noMoreGamePoses[1].position;
            }
        }

    }

    /// <summary>
    /// Leaves the label untouched in standalone mode, and also when the first saved user has no
    /// server.
    /// </summary>
    public void Init() {
        if(standAlone) {
            return;
        }

        LoginInfoEntity infoEntity = LoginTools.GetLoginInfoEntity();

        if(infoEntity.users.Count > 0) {
            if(infoEntity.users[0].getServer() != null) {
                LoginUserEntity userEntity = infoEntity.users[0];
                string serverAlias = string.Empty;
                // Only 中文简体 uses cn aliases here; every other language uses en aliases.
                if(GameInitConfigUtil.config.language == LanguageType.中文简体) {
                    serverAlias = userEntity.server.cnAlias;
                }else {
                    serverAlias = userEntity.server.enAlias;
                }

                bdzhBttLabel.text = userEntity.alias + " - " + serverAlias;
            }
        } else {
            // With no saved users, the label shows a stored guest's alias and server, or else the
            // localized default text.
            LoginUserEntity guest = LoginTools.GetGuestInfo();
            if(guest != null) {
                string serverAlias = string.Empty;
                if(GameInitConfigUtil.config.language == LanguageType.中文简体) {
                    serverAlias = guest.server.cnAlias;
                } else {
                    serverAlias = guest.server.enAlias;
                }

                bdzhBttLabel.text = guest.alias + " - " + serverAlias;
            }else {
                bdzhBttLabel.text = LanguageUtil.GetUIValue(bdzhBttLabelTipKey);
            }
        }

    }

    /// <summary>
    /// True only when the key exists and stores 1. Setting false writes 0 rather than deleting the
    /// key.
    /// </summary>
    private bool hasShowBDTip {
        get {
            if(PlayerPrefs.HasKey(SHOW_BD_KEY) && PlayerPrefs.GetInt(SHOW_BD_KEY) == 1) {
                return true;
            }else {
                return false;
            }
        }
        set {
            if(value) {
                PlayerPrefs.SetInt(SHOW_BD_KEY, 1);
            } else {
                PlayerPrefs.SetInt(SHOW_BD_KEY, 0);
            }
        }
    }

    /// <summary>
    /// Standalone mode always starts the standalone archive. Otherwise the game starts at once if
    /// the tip was already shown or an account is saved. If neither, the tip appears and its answer
    /// only decides, in OnFinishBDChoice, whether the main view opens.
    /// </summary>
    public void StartGame() {
        if(standAlone) {
            GameLogin.instance.StartGameWithStandaloneArchive();
        }else {
            LoginInfoEntity infoEntity = LoginTools.GetLoginInfoEntity();

            if(hasShowBDTip || infoEntity.users.Count > 0) {
                DoStartGame();
            }else {
                UIComfirmPanel.ShowMsg(LanguageUtil.GetUIValue(standAloneTipKey), OnFinishBDChoice);
            }
        }
      
    }

    /// <summary>
    /// Marks the tip shown whatever the answer. True opens GameLogin's main view with argument
    /// true; false leaves the player on this panel.
    /// </summary>
    private void OnFinishBDChoice(bool value) {
        hasShowBDTip = true;

        if(value) {
            GameLogin.instance.ShowMain(true);
        }
    }

    /// <summary>
    /// Priority: a saved account logs in with its stored credentials, then a stored guest logs in,
    /// and with neither the standalone archive starts.
    /// </summary>
    private void DoStartGame() {
        LoginInfoEntity infoEntity = LoginTools.GetLoginInfoEntity();

        if(infoEntity.users.Count > 0) {
            LoginUserEntity userEntity = infoEntity.users[0];

            GameLogin.instance.Login(userEntity.userName, userEntity.password);
        }else {
            LoginUserEntity guest = LoginTools.GetGuestInfo();

            if(guest != null) {
                GameLogin.instance.GuestLogoin();
            }else {
                GameLogin.instance.StartGameWithStandaloneArchive();
            }           
        }
    }

    /// <summary>
    /// Opens the main view with false when an account is saved and true when none is. If neither an
    /// account is saved nor the tip marked shown, the tip appears first.
    /// </summary>
    public void BDUser() {
        LoginInfoEntity infoEntity = LoginTools.GetLoginInfoEntity();

        if(hasShowBDTip || infoEntity.users.Count > 0) {
            if(infoEntity.users.Count > 0) {
                GameLogin.instance.ShowMain(false);
            } else {
                GameLogin.instance.ShowMain(true);
            }
        } else {
            UIComfirmPanel.ShowMsg(LanguageUtil.GetUIValue(standAloneTipKey), OnFinishBDChoice);
        }
    }

    public void Show() {
        gameObject.SetActive(true);

        // Cancels a running fade so a show and a hide never compete over alpha.
        StopAllCoroutines();
        StartCoroutine("DoShow");
    }

    public void Hide() {
        // Skipped when the object is already inactive, since Unity cannot start a coroutine on an
        // inactive object.
        if(gameObject.activeSelf) {
            StopAllCoroutines();
            StartCoroutine("DoHide");
        }
    }

    /// <summary>
    /// alpha = sin(t / fadeTime * PI / 2). With fadeTime 0.5 and t = 0.25 this gives sin(PI / 4),
    /// about 0.71. The curve rises fast, eases in near 1, and alpha is set to exactly 1 after the
    /// loop.
    /// </summary>
    private IEnumerator DoShow() {
        float startTime = Time.time;

        while(startTime + fadeTime > Time.time) {
            float t = Time.time - startTime;
            cg.alpha = Mathf.Sin((t / fadeTime) * Mathf.PI * 0.5f);
            yield return new WaitForEndOfFrame();
        }
        cg.alpha = 1;
    }

    /// <summary>
    /// Mirrors the show curve with cosine, going from 1 toward 0. The object is deactivated only
    /// after alpha has been set to 0.
    /// </summary>
    private IEnumerator DoHide() {
        float startTime = Time.time;

        while(startTime + fadeTime > Time.time) {
            float t = Time.time - startTime;
            cg.alpha = Mathf.Cos((t / fadeTime) * Mathf.PI * 0.5f);
            yield return new WaitForEndOfFrame();
        }
        cg.alpha = 0;
        gameObject.SetActive(false);
    }
}
