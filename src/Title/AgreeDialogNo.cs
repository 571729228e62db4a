/*
 * MenuBase subclass that adds no behaviour; its Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Title {
  public class AgreeDialogNo : MenuBase {

		void Start () {
		}

		void Update () {
		}
	}
}
