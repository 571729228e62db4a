/*
 * Base for result-screen steps driven by an Animator and a per-type data object, plus a base for
 * result data that keeps a per-type file name in PlayerPrefs. SetUp asks the subclass to fill Data
 * through SetData and marks the step finished at once when Data stays null. StartAction may play
 * the "Open" clip first, then runs the subclass's Act coroutine and sets the flag that IsFinish
 * reports. StartAnimation keeps the Animator stopped between clips and waits until
 * AnimationFinished sets the shared animFinish flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PuzzleGame
{
	/**
	 * リザルトで使う演出の共通化
	*/
	public abstract class CommonResult<T> : MonoBehaviour, IResultAction
	{
		protected abstract void SetData(PuzzleResultProgressionData data);

		protected T Data { get; set; }
		protected Animator Anim { get; set; }

		protected bool finishFlg;
		protected bool animFinish;

		protected void Awake()
		{
			Anim = GetComponent<Animator>();
			// The Animator stays disabled and at speed zero until StartAnimation runs a clip.
			Anim.speed = 0f;
			Anim.enabled = false;
			finishFlg = false;
		}

		public void SetUp(PuzzleResultProgressionData data)
		{
			SetData (data);

			if (Data == null) {
				finishFlg = true;
			}

			SetUpOption (data);
		}

		protected virtual void SetUpOption(PuzzleResultProgressionData data){}

		protected abstract IEnumerator Act();

		public virtual IEnumerator Open()
		{
			yield return StartCoroutine (StartAnimation ("Open"));
		}

		public virtual IEnumerator Close()
		{
			yield return StartCoroutine (StartAnimation ("Close"));
		}

		public IEnumerator StartAction(bool open)
		{
			if (open) {
				yield return StartCoroutine (Open ());
			}
			yield return StartCoroutine (Act ());

			finishFlg = true;
		}

		public void AnimationFinished()
		{
			animFinish = true;
		}

		public bool IsNone()
		{
			return Data == null;
		}

		public bool IsFinish()
		{
			return finishFlg;
		}

		protected IEnumerator StartAnimation(string clip)
		{
			animFinish = false;
			Anim.enabled = true;
			Anim.speed = 1f;
			Anim.Play (clip, 0, 0f);
			// Only AnimationFinished ends this wait; if it is never called, Open, Close and
			// StartAction never complete.
			yield return new WaitWhile (() => (!animFinish));
			Anim.speed = 0f;
			Anim.enabled = false;
		}

		protected void NumberTween(GameObject go, int fromVal, int toVal, float delay, Action<object> update, Action<object> complete = null)
		{
			Hashtable h = new Hashtable ();
			h.Add ("from", fromVal);
			h.Add ("to", toVal);
			h.Add ("delay", delay);
			// The value runs from fromVal to toVal over a fixed 0.5 seconds after the delay, and
			// update receives each step as an object.
			h.Add ("time", 0.5f);
			h.Add ("onupdate", update);
			if (complete != null) {
				h.Add ("oncomplete", complete);
			}
			iTween.ValueTo (go, h);
		}

		public void SetActive(bool active){
			Visible (active);
		}

		protected virtual void Visible (bool visible){
			this.gameObject.SetActive(visible);
		}
	}

	[Serializable]
	public abstract class CommonResultData<T> where T : class
	{
		protected static T FromJson(string json)
		{
			return LitJson.JsonMapper.ToObject<T> (json);
		}

		protected static string GenFileName()
		{
			// The PlayerPrefs key is the type name passed through AESUtil.Encryipt, so each data
			// type T has its own single key.
			string filename = AESUtil.Encryipt (typeof(T).ToString ());
			string name = Guid.NewGuid().ToString();

			// A new GUID becomes the stored name; calling GenFileName again replaces the earlier
			// one.
			PlayerPrefs.SetString (filename, name);
			PlayerPrefs.Save ();

			return name;
		}

		protected static void DeleteFileName()
		{
			string filename = AESUtil.Encryipt (typeof(T).ToString ());

			PlayerPrefs.DeleteKey (filename);
			PlayerPrefs.Save ();
		}

		protected static bool ExistFileName()
		{
			string filename = AESUtil.Encryipt (typeof(T).ToString ());
			string name = PlayerPrefs.GetString (filename, string.Empty);

			return !string.IsNullOrEmpty (name);
		}

		protected static string Dir {
			get { 
				return Application.persistentDataPath;
			}
		}

		/// <summary>
		/// Returns the name stored for T, creating and saving a GUID on first access, so later
		/// reads give the same name until DeleteFileName removes the key.
		/// </summary>
		protected static string FileName {
			get { 
				string name = string.Empty;
				if (!CommonResultData<T>.ExistFileName ()) {
					name = GenFileName ();
				} else {
					string filename = AESUtil.Encryipt (typeof(T).ToString ());
					name = PlayerPrefs.GetString (filename, string.Empty);
				}
				return name;
			}
		}
	}

	/**
	 * ユーザー情報
	*/
	[Serializable]
	public class OldUserData : CommonResultData<OldUserData>
	{
		[SerializeField]
		public List<DataUserchange_Response> UserChangeList;
		[SerializeField]
		public DataUser_Response User;

		[SerializeField]
		public int OldStamina;
	}

	/**
	 * パズル終了時の要求データパック
	*/
	public class PuzzleResultProgressionData : ScriptableObject
	{
		public OldUserData OldUser;                 // オールドユーザー情報

		public ResultRewardData Reward;             // 報酬情報
		public ResultRankUpData RankUpData;         // [RankUp演出用]情報
		public ResultExpUpData ExpUpData;           // [変身カード獲得用]情報
		public ResultLvUpData LvUpData;             // [LvUp演出用]情報
		public ResultSkillUpData SkillUpData;       // [変身スキルUp演出用]情報
	}
}
