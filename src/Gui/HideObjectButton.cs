/*
 * Deactivates the assigned object when this element is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace App.Gui {
  public class HideObjectButton : MonoBehaviour, IPointerClickHandler {
    public GameObject hideObject;

    public void OnPointerClick(PointerEventData eventData) {
      hideObject.SetActive(false);
    }

  }
}
