/*
 * Loading and error overlay that runs a batch of Reque network requests. Load shows the loading
 * panel and starts Reque coroutines for the entries it is given. Update then polls Reque each
 * frame until the batch finishes, parses API responses through DataManager, reports the outcome
 * through OnFinish, and either loads the next scene or hides. Any error switches to the error
 * panel, whose OK button calls Hide. Me points at the most recently awakened instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class SystemDialogManager : MonoBehaviour {

  public delegate void OnFinishDelegate(bool result);

  public static SystemDialogManager Me;

  public OnFinishDelegate OnFinish;
  public bool Finished;

  private GameObject goPanelSysinfo;
  private GameObject goPanelLoading;
  private GameObject goPanelError;

  private Hashtable mReqs;
  private string NextScene;

  void Awake() {
    Reque.Init();

    // A no-op default lets Update invoke OnFinish without a null check when no caller has assigned
    // one.
    OnFinish = (result) => { };
    Me = this;
    goPanelSysinfo = this.gameObject;
    goPanelLoading = transform.FindChild("PanelLoading").gameObject;
    goPanelError = transform.FindChild("PanelError").gameObject;
    Button btnOk = goPanelError.transform.FindChild("ButtonOk").GetComponent<Button>();
    if (btnOk != null) {
      btnOk.onClick.AddListener(() =>
      {
        Hide();
      });
    }
    // goPanelSysinfo is this object, so Update does not run until Load activates it.
    gameObject.SetActive(false);
  }

	void Start () {
	}

  /// <summary>
  /// X8 pads the code to eight uppercase hex digits, so msg "A" with code 255 gives
  /// "A\n（コード：000000FF）\n".
  /// </summary>
  public static string MakeErrorMessage(string msg, uint code) {
    string s = string.Empty;
    s += msg;
    s += "\n（コード：" + code.ToString("X8") + "）\n";
    return s;
  }

	void Update() {
    if ((Reque.Count() > 0) && Reque.IsFinish()) {
      // A batch-wide error stops before any response is parsed, and the overlay stays on the error
      // panel until OK is pressed.
      if (Reque.IsError()) {
        ShowError(MakeErrorMessage("通信エラーが発生しました\n通信状態を確認ください", (uint)Reque.GetErrorCode()));
        Reque.Clear();
        OnFinish(false);
      } else {
        // mReqs is the table passed to Load. The first key that has an error string ends the whole
        // update.
        foreach (string key in mReqs.Keys) {
          Dictionary<string, string> param = (Dictionary<string, string>)mReqs[key];
          WWW www = Reque.GetWWW(key);

          if (Reque.GetErrorString(key) != String.Empty) {
            ShowError(MakeErrorMessage(Reque.GetErrorString(key), (uint)Reque.GetErrorCode()));
            Reque.Clear();
            OnFinish(false);
            return;
          }

          // Only entries with an "api" key are parsed. The key must be an integer string, for
          // example "3" becomes (Api.API)3, otherwise int.Parse throws.
          if (param.ContainsKey("api") == true) {
            if (DataManager.LoadJsonToData((Api.API)int.Parse(key), www.text) == false) {
              ShowError(MakeErrorMessage("不正なデータです\n再度実行してみてください", (uint)(Reque.ErrorCode.ERROR_JSON | Reque.ErrorCode.ERROR_JSON_DATA_NULL)));
              Reque.Clear();
              OnFinish(false);
              return;
            }

          }
        }
        Reque.Clear();
        OnFinish(true);
        // NextScene defaults to "" in Load, which hides the overlay. A scene name loads that scene
        // instead, leaving the overlay shown.
        if (NextScene != String.Empty) {
          SceneManager.LoadSceneAsync(NextScene);
        } else {
            Hide();
        }
      }
    }
  }

  /// <summary>
  /// GameObject.Find only returns active objects, so these panels must be active when Init runs. It
  /// then hides the loading and error panels.
  /// </summary>
  public void Init() {
    goPanelLoading = GameObject.Find("PanelLoading");
    goPanelLoading.SetActive(false);
    goPanelError = GameObject.Find("PanelError");
    Button btnOk = goPanelError.transform.FindChild("ButtonOk").GetComponent<Button>();
    if (btnOk != null) {
      btnOk.onClick.AddListener(() =>
      {
        Hide();
      });
    }
    goPanelError.SetActive(false);
    goPanelSysinfo = GameObject.Find("PanelSysInfo");
  }

  /// <summary>
  /// Finished stays false until Hide. For each entry, "api" builds Api.API_SERVER + name + "/",
  /// "addr" replaces it, and "get" is appended. For example, {"api":"user","get":"?a=1"} requests
  /// API_SERVER + "user/?a=1". An entry with no address returns at once, so later entries are not
  /// started and mReqs and NextScene keep their previous values.
  /// </summary>
  public void Load(Hashtable reqs, string ns = "", string msg = "") {
    Finished = false;
    ComUtil.SetBlur(true);
    goPanelSysinfo.SetActive(true);
    goPanelLoading.SetActive(true);
    goPanelError.SetActive(false);

    foreach (string key in reqs.Keys) {
      string address = String.Empty;
      Dictionary<string, string> val = (Dictionary<string, string>)reqs[key];
      if (val.ContainsKey("api")) {
        address = Api.API_SERVER + val["api"] + "/";
      }
      if (val.ContainsKey("addr")) {
        address = val["addr"];
      }
      if (address == String.Empty) {
        return;
      }

      if (val.ContainsKey("get")) {
        address += val["get"];
      }

      if (val.ContainsKey("data")) {
        StartCoroutine(Reque.Request(key, address, val["data"]));
      } else {
        StartCoroutine(Reque.Request(key, address));
      }
    }

    mReqs = reqs;
    NextScene = ns;

  }

  public void Hide() {
    ComUtil.SetBlur(false);
    goPanelSysinfo.SetActive(false);
    goPanelLoading.SetActive(false);
    goPanelError.SetActive(false);
    Finished = true;
  }

  /// <summary>
  /// Only the inner panels are swapped, so the overlay itself stays visible.
  /// </summary>
  public void ShowError(string msg) {
    goPanelLoading.SetActive(false);
    goPanelError.SetActive(true);
    Text txt = goPanelError.transform.FindChild("TextError").GetComponent<Text>();
    txt.text = msg;
  }

  /// <summary>
  /// Address precedence is "addr" over "img" over "api". An ":id" placeholder is filled only in API
  /// addresses, so "user/:id" with ":id"="42" gives API_SERVER + "user/42/". All out values are
  /// assigned before the early return. Priority defaults to 0.
  /// </summary>
  public static void CreateRequeParam(Dictionary<string, string> val, out string addr, out string data, out bool api, out int priority) {
    addr = String.Empty;
    priority = 0;
    if (val.ContainsKey("pri")) {
      priority = int.Parse(val["pri"]);
    }
    api = false;
    if (val.ContainsKey("api")) {
      api = true;
      addr = Api.API_SERVER + val["api"] + "/";
      if (val.ContainsKey(":id")) {
        addr = addr.Replace(":id", val[":id"]);
      }
    }
    if (val.ContainsKey("img")) {
      addr = Api.IMG_SERVER + val["img"];
    }
    data = string.Empty;
    if (val.ContainsKey("data")) {
      data = val["data"];
    }

    if (val.ContainsKey("addr")) {
      addr = val["addr"];
    }

    if (addr == String.Empty) {
      return;
    }

    if (val.ContainsKey("get")) {
      addr += val["get"];
    }
  }
}
