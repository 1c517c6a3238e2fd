/*
 * Shows a countdown as "0:SS" from initialTime, restarting on each enable. Seconds are rounded up,
 * so 29.2 s left still shows 0:30, and the value stops at 0:00. The text is rewritten only when
 * the whole-second value changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace App.Gui {
  public class CountDownText : MonoBehaviour {
    public float initialTime = 30f;

    private Text text;
    private float remainTime;
    private int intTime;

    private void Awake() {
      text = this.GetComponentSafe<Text>();
    }

    private void OnEnable() {
      remainTime = initialTime;
      intTime = (int)Mathf.Ceil(remainTime);
      text.text = string.Format("0:{0}", intTime.ToString("00"));
    }

    private void Update() {
      remainTime -= Time.deltaTime;
      if (remainTime < 0) { remainTime = 0; }
      int newInt = (int)Mathf.Ceil(remainTime);
      if (newInt != intTime) {
        intTime = newInt;
        text.text = string.Format("0:{0}", intTime.ToString("00"));
      }
    }
  }
}
