/*
 * Animates a light made of base, shadow and point child sprites with iTween, scaling the children
 * and moving the whole object. Start finds the children by name, so the other methods need it to
 * have run. Each animation method first calls ClearTweens, which stops tweens on the object and
 * all three children so a new animation doesn't compete with an old one. ScaleUp grows the base
 * first and the point 0.4 seconds later. ScaleDown and ScaleDownFully shrink the point first and
 * the base 0.4 seconds later.
 */
using UnityEngine;

public class GraphLight : ObjectBase {
	
	GameObject _base;
	GameObject _shadow;
	GameObject _point;

	const float NORMAL_POINT_SCALE = 3;
	const float NORMAL_SHADOW_SCALE = 4.2f;
	const float NORMAL_BASE_SCALE = 12;
    const float END_GAME_BASE_SCALE = 350;

    void Start () {
        _base = transform.Find("base").gameObject;
        _shadow = transform.Find("shadow").gameObject;
		_point = transform.Find("point").gameObject;
    }

	public void Reset () {
		ClearTweens();

		float scale = END_GAME_BASE_SCALE;
		// The end-game value is overwritten, so base and point snap to zero scale (0 * 1.3), and
		// the shadow snaps to zero as well.
		scale = 0;

		iTween.ScaleTo(_base, iTween.Hash("x", scale * 1.3f, "y", scale * 1.3f, "time", 0f));
		iTween.ScaleTo(_shadow, iTween.Hash("x", 0f, "y", 0f, "time", 0f));
		iTween.ScaleTo(_point, iTween.Hash("x", scale * 1.3f, "y", scale * 1.3f, "time", 0f));

		//Set light to middle of screen with point in centre
		Vector3 centrePointWorldSpaceCoord = GameController.instance.sceneCamera.ScreenToWorldPoint (new Vector3 (Screen.width * 0.5f, Screen.height * 0.5f, GameController.instance.sceneCamera.nearClipPlane));
		iTween.MoveTo(this.gameObject, iTween.Hash("x", centrePointWorldSpaceCoord.x, "y", centrePointWorldSpaceCoord.y, "time", 0f));
	}

    public void OnPositionOpened (PositionType positionType) {
       
    }

    public void OnPositionClosed () {
        
    }

    public void SetY (float y) {

        Vector3 pos = gameObject.transform.position;
        pos.y = y;
        gameObject.transform.position = pos;
    }

    public void SetX (float x) {
        Vector3 pos = gameObject.transform.position;
        pos.x = x;
        gameObject.transform.position = pos;
    }

	public void MoveX (float moveX) {
		Vector3 pos = gameObject.transform.position;
		// Moves left by twice the amount: moveX 5 takes x from 100 to 90.
		pos.x = pos.x - (moveX * 2);
		gameObject.transform.position = pos;
	}

    public void ScaleUp (float delay = 0) {
		ClearTweens();

		float animTime = 1;

		iTween.ScaleTo(_base, iTween.Hash("x", END_GAME_BASE_SCALE, "y", END_GAME_BASE_SCALE, "time", animTime, "easeType", iTween.EaseType.easeInQuart, "delay", delay));
		// The point starts 0.4 seconds after the base.
		iTween.ScaleTo(_point, iTween.Hash("x", END_GAME_BASE_SCALE, "y", END_GAME_BASE_SCALE, "time", animTime, "easeType", iTween.EaseType.easeInQuart, "delay", delay + 0.4f));
    }

    public void ScaleDown (float delay = 0) {
		ClearTweens();

		float animTime = 1;

		iTween.ScaleTo(_base, iTween.Hash("x", NORMAL_BASE_SCALE, "y", NORMAL_BASE_SCALE, "time", animTime, "easeType", iTween.EaseType.easeOutQuart, "delay", delay + 0.4f));
		iTween.ScaleTo(_point, iTween.Hash("x", NORMAL_POINT_SCALE, "y", NORMAL_POINT_SCALE, "time", animTime, "easeType", iTween.EaseType.easeOutQuart, "delay", delay));
	}

	public void ScaleDownFully (float delay = 0, float animTime = 1) {
		ClearTweens();

		iTween.ScaleTo(_base, iTween.Hash("x", 0f, "y", 0f, "time", animTime, "easeType", iTween.EaseType.easeOutQuart, "delay", delay + 0.4f));
		iTween.ScaleTo(_point, iTween.Hash("x", 0f, "y", 0f, "time", animTime, "easeType", iTween.EaseType.easeOutQuart, "delay", delay));
	}

    public void HideShadow () {
    }

	public void MarketIntroShow (float delay = 0) {
		ClearTweens();

		AnimationHandler.FadeSprite (_base.GetComponent<SpriteRenderer>(), 0.1f, 0.7f, delay);

		iTween.ScaleTo(_base, iTween.Hash("x", NORMAL_BASE_SCALE, "y", NORMAL_BASE_SCALE, "time", 0.9f, "easeType", iTween.EaseType.easeOutQuad, "delay", delay));
		iTween.ScaleTo(_point, iTween.Hash("x", NORMAL_POINT_SCALE, "y", NORMAL_POINT_SCALE, "time", 0.9f, "easeType", iTween.EaseType.easeOutQuad, "delay", delay));
		iTween.ScaleTo(_shadow, iTween.Hash("x", NORMAL_SHADOW_SCALE, "y", NORMAL_SHADOW_SCALE, "time", 0.9f, "easeType", iTween.EaseType.easeOutQuad, "delay", delay));
	
		// Moves to a fixed world position rather than one derived from the camera as in Reset.
		iTween.MoveTo(this.gameObject, iTween.Hash("x", 450f, "y", 390f, "time", 0.9f, "easeType", iTween.EaseType.easeOutQuart, "delay", delay));
	}



	void ClearTweens () {
		iTween.Stop (gameObject);
		// The true argument also stops tweens on each child's own children.
		iTween.Stop (_base, true);
		iTween.Stop (_point, true);
		iTween.Stop (_shadow, true);
	}

	public void ScaleUpAndDown (float delay = 0) {
		ClearTweens ();

		iTween.ScaleTo(_base, iTween.Hash("x", 20f, "y", 20f, "time", 0.9f, "easeType", iTween.EaseType.easeOutBack, "delay", delay));
		// This second tween on the base starts when the first one ends (delay + 0.9) and shrinks
		// the base from 20 back to 12 over 2 seconds.
		iTween.ScaleTo(_base, iTween.Hash("x", NORMAL_BASE_SCALE, "y", NORMAL_BASE_SCALE, "time", 2f, "easeType", iTween.EaseType.easeInQuart, "delay", delay + 0.9f));
	}
}
