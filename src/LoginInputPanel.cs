/*
 * Account form of the login screen, with two toggles that select guest, existing-ID or register
 * mode. OnToggleValueChange and Init fill and enable the fields from LoginTools' saved users and
 * guest record. StartGame validates the fields for the current mode and calls the matching
 * GameLogin method, showing localized messages through LoginMsgPanel on failure. The selected
 * server lives on ServerManger.instance, and RefreshServerShow displays its area and server
 * aliases, retried from Update until it succeeds.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginInputPanel : MonoBehaviour {
    public Animator ani;

    /// <summary>
    /// Both toggles off means guest mode, registerToggle on means register, and haveIDToggle on
    /// means an existing account.
    /// </summary>
    public Toggle registerToggle;
    public Toggle haveIDToggle;

    public InputField aliasInput;

    public InputField id;
    public InputField password;
    public InputField confirmPassword;

    public LoginDropIdListBtt idDropBtt;

    public Text areaAndServer;

    /// <summary>
    /// Set once a server name has been shown, which stops Update's retries.
    /// </summary>
    private bool _initAreaAndServer;

    /// <summary>
    /// Animator bool parameter that opens or closes the confirm-password field.
    /// </summary>
    public string showConfirmPassAniParam = "open";

    /// <summary>
    /// Localization keys passed to LanguageUtil.GetUIValue for the validation and no-server
    /// messages.
    /// </summary>
    public string noAliasTipKey = "login.noalias";
    public string noIdTipKey = "login.noid";
    public string noPasswordTipKey = "login.nopassword";
    public string towPasswordNotSameTipKey = "login.towPasswordNotSame";
    public string noServerAlertTipKey = "login.noServer.alert";
    public string noServerLabelTipKey = "login.noServer.label";


    public void ShowConfirmPass(bool value) {
        ani.SetBool(showConfirmPassAniParam, value);
    }

    private void Update() {
        // While existing-ID mode has an empty ID, the password field is wiped on every frame.
        if(haveIDToggle.isOn && id.text == string.Empty) {
            password.text = string.Empty;
        }

        // The current server can still be null when this panel runs, so the label is refreshed
        // each frame until one refresh succeeds.
        if(!_initAreaAndServer && ServerManger.instance.currentServer != null) {
            RefreshServerShow();
        }
    }

    /// <summary>
    /// Brings the confirm-field animation back in line with the register toggle whenever the panel
    /// is enabled again.
    /// </summary>
    private void OnEnable() {
        if(registerToggle.isOn) {
            ShowConfirmPass(true);
        }else {
            ShowConfirmPass(false);
        }
    }

    public void Register() {
        registerToggle.isOn = true;
    }

    /// <summary>
    /// With both toggles off it falls back to Init. Register mode clears the credentials, disables
    /// the dropdown and locks the alias to an existing guest's. Existing-ID mode fills the fields
    /// from the first saved user.
    /// </summary>
    public void OnToggleValueChange() {
        if(!registerToggle.isOn && !haveIDToggle.isOn) {
            ShowConfirmPass(false);
            Init();
        }else {
            EnableAllInputs(true);

            if(registerToggle.isOn) {
                ShowConfirmPass(true);
                id.text = string.Empty;
                password.text = string.Empty;
                confirmPassword.text = string.Empty;

                // Overrides the EnableAllInputs(true) call above; setting active to false also
                // closes the list.
                idDropBtt.active = false;

                // A stored guest keeps its alias, locked; StartGame then takes the
                // GuestChangeToOfficial branch for that guest.
                LoginUserEntity userEntity = LoginTools.GetGuestInfo();
                if(userEntity != null) {
                    aliasInput.text = userEntity.alias;
                    aliasInput.enabled = false;
                }else {
                    aliasInput.text = string.Empty;
                    aliasInput.enabled = true;
                }
            }else {
                aliasInput.enabled = false;

                id.enabled = true;

                ShowConfirmPass(false);


                LoginInfoEntity infoEntity = LoginTools.GetLoginInfoEntity();

                // Only the first saved user fills the fields. With no saved users the fields keep
                // their current text.
                if(infoEntity.users.Count > 0) {
                    haveIDToggle.isOn = true;

                    EnableAllInputs(true);

                    aliasInput.text = infoEntity.users[0].alias;
                    id.text = infoEntity.users[0].userName;
                    password.text = infoEntity.users[0].password;
                }
            }
        }
    }

    /// <summary>
    /// Shows "area - server" when both a current server and the server URL model exist. Otherwise
    /// it shows the no-server label and leaves _initAreaAndServer false, so Update tries again.
    /// </summary>
    public void RefreshServerShow() {
        if(ServerManger.instance.currentServer != null && ServerManger.instance.serverUrlsModel != null) {
            // Every language other than English uses the cn aliases.
            if(GameInitConfigUtil.config.language == LanguageType.English) {
                areaAndServer.text = ServerManger.instance.currentArea.enAlias + " - " + ServerManger.instance.currentServer.enAlias;
            }else {
                areaAndServer.text = ServerManger.instance.currentArea.cnAlias + " - " + ServerManger.instance.currentServer.cnAlias;
            }

            _initAreaAndServer = true;
        }else {
            areaAndServer.text = LanguageUtil.GetUIValue(noServerLabelTipKey);
        }
    }

    public void SelectRegisterToggle() {
        registerToggle.isOn = true;
    }

    /// <summary>
    /// Enables or disables the ID, password and confirm fields together with the dropdown button;
    /// disabling also closes the dropdown list.
    /// </summary>
    private void EnableAllInputs(bool value) {
        id.enabled = value;
        password.enabled = value;
        confirmPassword.enabled = value;

        idDropBtt.active = value;

        if(!value) {
            idDropBtt.ShowIdList(false);
        }
    }

    /// <summary>
    /// Called by LoginIdList when a record is picked. The name always goes into the ID field. If
    /// LoginTools has a saved user by that name, its password, alias and server are also loaded and
    /// the label is refreshed. The list closes either way.
    /// </summary>
    public void setUserNameValue(string userName) {
        LoginUserEntity userEntity = LoginTools.GetLoginedUser(userName);

        id.text = userName;

        if(userEntity != null) {
            password.text = userEntity.password;
            aliasInput.text = userEntity.alias;

            ServerManger.instance.currentServer = userEntity.getServer();

            RefreshServerShow();
        }

        idDropBtt.ShowIdList(false);
    }

    /// <summary>
    /// With saved users, turns on existing-ID mode and loads the first user's alias, ID, password
    /// and server, with the alias locked. Otherwise it disables the credential fields and loads an
    /// existing guest's alias and server, or leaves the alias editable for a new guest.
    /// </summary>
    public void Init() {
        LoginInfoEntity entity = LoginTools.GetLoginInfoEntity();
        if(entity.users.Count > 0) {
            haveIDToggle.isOn = true;

            EnableAllInputs(true);

            aliasInput.enabled = false;
            aliasInput.text = entity.users[0].alias;
            id.text = entity.users[0].userName;
            password.text = entity.users[0].password;

            ServerManger.instance.currentServer = entity.users[0].getServer();
        }else {
            EnableAllInputs(false);

            LoginUserEntity userEntity = LoginTools.GetGuestInfo();
            if(userEntity != null) {
                aliasInput.text = userEntity.alias;
                aliasInput.enabled = false;

                ServerManger.instance.currentServer = userEntity.getServer();
            }else {
                aliasInput.enabled = true;
            }
        }

        // Runs last so the label reflects any server chosen above.
        RefreshServerShow();
    }

    public void StartGame() {
        if(GameInitConfigUtil.config.useDebugServerUrl) {
            // With a debug server URL in the config, the global server URL is overwritten and no
            // selected server is required.
            Syrivel.Utils.WWWUrlConst.SERVER_URL = GameInitConfigUtil.config.debugServerUrl;
        }else {
            if(ServerManger.instance.currentServer == null) {
                LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(noServerAlertTipKey));
                return;
            }
        }


        // Guest mode: an existing guest logs in directly; otherwise a non-empty trimmed alias
        // registers a new guest.
        if(!haveIDToggle.isOn && !registerToggle.isOn) {
            LoginUserEntity userEntity = LoginTools.GetGuestInfo();
            
            if(userEntity != null) {
                GameLogin.instance.GuestLogoin();
            }else {
                if(aliasInput.text.Trim() == string.Empty) {
                    LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(noAliasTipKey));
                }else {
                    GameLogin.instance.GuestRegister(aliasInput.text.Trim());
                }
            }

        }else {
            // Checks stop at the first failure. Values are trimmed before comparing and sending,
            // so an ID of only spaces counts as empty.
            if(haveIDToggle.isOn) {
                if(id.text.Trim() == string.Empty) {
                    LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(noIdTipKey));
                    id.ActivateInputField();
                } else if(password.text.Trim() == string.Empty) {
                    LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(noPasswordTipKey));
                } else {
                    GameLogin.instance.Login(id.text.Trim(), password.text.Trim());
                }
            }else {
                // Register mode. A stored guest needs no alias check and is converted to an
                // official account. Without a guest, alias, ID, password and a matching
                // confirmation are all required.
                LoginUserEntity userEntity = LoginTools.GetGuestInfo();

                if(userEntity != null) {
                    if(id.text.Trim() == string.Empty) {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(noIdTipKey));
                    } else if(password.text.Trim() == string.Empty) {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(noPasswordTipKey));
                    }else if(password.text.Trim() != confirmPassword.text.Trim()) {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(towPasswordNotSameTipKey));
                    } else {
                        GameLogin.instance.GuestChangeToOfficial(id.text.Trim(), password.text.Trim());
                    }
                }else {
                    if(aliasInput.text.Trim() == string.Empty) {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(noAliasTipKey));
                    } else if(id.text.Trim() == string.Empty) {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(noIdTipKey));
                    } else if(password.text.Trim() == string.Empty) {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(noPasswordTipKey));
                    } else if(password.text.Trim() != confirmPassword.text.Trim()) {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(towPasswordNotSameTipKey));
                    } else {
                        GameLogin.instance.Register(id.text.Trim(), password.text.Trim(), aliasInput.text.Trim());
                    }
                }
            }
        }
        // Reached on every path except the missing-server return, including after a validation
        // message.
        Debug.Log(Syrivel.Utils.WWWUrlConst.SERVER_URL);
    }
}
