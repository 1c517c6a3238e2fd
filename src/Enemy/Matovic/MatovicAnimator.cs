/*
 * Sets the shown sprite and the horizontal mirroring of spriteParent for a facing. Left and Right
 * both use sideSprite, with Right flipped by an x scale of -1. The y and z scale are kept as they
 * were.
 */
using UnityEngine;

namespace App.Enemy.Matovic {
  public class MatovicAnimator : MonoBehaviour {
    public Sprite sideSprite;
    public Sprite frontSprite;
    public SpriteRenderer spriteRenderer;
    public Transform spriteParent;

    public MatovicOrientation Orientation { get; private set; }

    public void SetOrientation(MatovicOrientation orientation) {
      Orientation = orientation;

      var scale = spriteParent.localScale;
      switch (orientation) {
        case MatovicOrientation.Left:
          spriteRenderer.sprite = sideSprite;
          scale.x = 1f;
          break;
        case MatovicOrientation.Front:
          spriteRenderer.sprite = frontSprite;
          scale.x = 1f;
          break;
        case MatovicOrientation.Right:
          spriteRenderer.sprite = sideSprite;
          scale.x = -1f;
          break;
      }
      spriteParent.localScale = scale;
    }


  }
}
