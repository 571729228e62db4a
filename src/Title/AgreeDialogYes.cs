/*
 * Name-entry dialog for first registration. Update enables OK only while the TextName label has
 * text. OK fills DataManager.mDataCore with the name and device details and builds a USER_NEW
 * request with a JSON body. It registers a completion callback with Reque, then closes itself and
 * sends the request once the close finishes. Success saves the returned app id and name and
 * reloads the Title scene. Failure closes the request dialog and then shows an error with the hex
 * code.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace Title {
    public class AgreeDialogYes : MenuBase {
		private float frame;
		private int name_count;
        private bool test;

        void Awake() {
            base.Awake();
            Button btn = transform.FindChild("ButtonOk").GetComponent<Button>();
            // OK starts disabled, and Update re-evaluates it every frame.
            btn.interactable = false;
            btn.onClick.AddListener(() => {
                SoundManager.PlaySE(SE.UI_TAP);
                    string name = transform.FindChild("Panel").FindChild("InputField").GetComponent<InputField>().text;
                    DataManager.mDataCore.name = name;
                    DataManager.mDataCore.uuid = Api.genUUID(true, true);
                    DataManager.mDataCore.token = Api.getDeviceToken();
                    DataManager.mDataCore.device_name = Api.getDeviceName();
                    DataManager.mDataCore.os_type = Api.getOsType();

                Hashtable param = new Hashtable();
                param.Add("name",         name);
                param.Add("device_id",    DataManager.mDataCore.uuid);
                param.Add("device_name",  Api.getDeviceName());
                param.Add("os_type",      DataManager.mDataCore.os_type);
                string data = JsonMapper.ToJson( param );

                Hashtable reqs = new Hashtable() {
                    { Api.GetApiKey(Api.API.USER_NEW), new Dictionary<string, string>() {
                            { "api", Api.GetApiName(Api.API.USER_NEW) },
                            { "data", data },
                        }
                    }
                };
                // The callback is registered before the request is sent, so it is already in place
                // when the request completes.
                Reque.AddDoneRequest(new Reque.DoneRequest((string key, bool result) => {
                    if (result) {
                        DataManager.mDataCore.appid     = DataManager.mDataUserNew.response.app_id;
                        DataManager.mDataCore.name      = DataManager.mDataUserNew.response.name;
                        // The version-check flag is reset before saving, so LoadVersion and the
                        // reloaded Title scene see it as false.
                        DataManager.mDataCore.version_app_check = false;
                        DataManager.mDataCore.Save();
                        DataManager.mDataCore.LoadVersion();
                        SceneManager.LoadScene("Title");
                    }
                    else {
                        // The error dialog waits until the request dialog has finished closing.
                        // The code is shown in hex, so 255 appears as "FF".
                        DialogRequest.instance.AddFinishClose(() =>
						{
							DialogError.Show("エラー", Reque.GetErrorCode().ToString("X"));
						}, true);
                        DialogRequest.instance.Close();
                    }
                }));
                // The request is queued to run only after this dialog's close completes.
                AddFinishClose(() =>
				{
						DialogRequest.instance.ApiRequest(reqs);
				}, true);
                Close();
            });
        }

		private void OnEnable()
		{
			base.OnEnable();
			// This clears the first active object named InputField in the scene each time the
			// dialog is enabled.
			GameObject.Find("InputField").GetComponent<InputField>().text = string.Empty;
		}
		void Start() {
        }
        void Update() {
            Button btn = transform.FindChild("ButtonOk").GetComponent<Button>();

            // The label text is checked rather than the InputField's own text.
            string sName = GameObject.Find("TextName").GetComponent<Text>().text;
            if(sName.Length>0){
                btn.interactable = true;
            }else{
                btn.interactable = false;
            }
        }
    }
}
