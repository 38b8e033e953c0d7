/*
 * Builds the dropdown of previously used accounts once, in Awake, with one record instance per
 * saved user stacked downward. Each record fills the input panel's user name when clicked. The
 * list also follows followTarget's position every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginIdList : MonoBehaviour {
    public LoginInputPanel loginInputPanel;
    public Transform followTarget;
    public LoginUsedUserRecord usedUserRecordPre;
    /// <summary>
    /// Record i sits at local y = -i * heightPerRecord; with 54, the third record (i = 2) is at
    /// -108.
    /// </summary>
    public float heightPerRecord = 54;

    private List<LoginUsedUserRecord> usedRecords = new List<LoginUsedUserRecord>();

    private void Awake() {
        Render();
    }

    private void Update() {
        // Keeps the list pinned to the target's world position so it moves with the field it drops
        // from.
        transform.position = followTarget.position;
    }

    private void Render() {
        LoginInfoEntity infoEntity = LoginTools.GetLoginInfoEntity();

        usedRecords.Clear();

        for(int i = 0; i < infoEntity.users.Count; i++) {
            LoginUsedUserRecord usedUserRecord = GameObject.Instantiate<LoginUsedUserRecord>(usedUserRecordPre);
            usedUserRecord.transform.SetParent(transform);
            // SetParent keeps the world transform by default, so the local scale is reset to one
            // after parenting.
            usedUserRecord.transform.localScale = Vector3.one;

            Vector3 posY = Vector3.zero;
            posY.y = -i * heightPerRecord;

            usedUserRecord.transform.localPosition = posY;

            usedUserRecord.SetUserName(infoEntity.users[i].userName);

            usedUserRecord.OnClickCallBack += OnRecordClick;
        }
    }

    private void OnRecordClick(LoginUsedUserRecord userRecord) {
        loginInputPanel.setUserNameValue(userRecord.userNameValue);
    }
}
