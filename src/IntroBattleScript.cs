/*
 * Runs the pre-battle intro: StartIntroAnimation fills in names and ranks, slides the names in,
 * fades the panel in and arms a five-second countdown that FixedUpdate ticks down, pulsing 3, 2
 * and 1. Once the countdown passes zero, SecondAct runs once: it fades the panel out, fades both
 * HUDs in, moves the names to the upper corners and starts the game, and each finished HUD fade
 * destroys its CanvasGroup and deactivates this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroBattleScript : MonoBehaviour {
	public BetweenPosition bpLeftName;
	public BetweenPosition bpRightName;
	public BetweenAlpha baParent;
	public BetweenAlpha baRightHUD;
	public BetweenAlpha baLeftHUD;
	public CanvasGroup leftHUDCanvasGroup;
	public CanvasGroup rightHUDCanvasGroup;
	public Text txtLeftName;
	public Text txtRightName;
	public Text txtLeftRank;
	public Text txtRightRank;
	public RectTransform rectLeft;
	public RectTransform rectRight;
	public LevelManagerScript levelManagerScript;
	public Text txtFlooredTime;
	public BetweenAlpha baFlooredText;
	public BetweenScale bsFlooredText;
	private bool isStarted = false;
	private bool isInSecondAct = false;
	/// <summary>
	/// Seconds left before SecondAct, reduced by fixedDeltaTime on each fixed step.
	/// </summary>
	private float timeToStartBattle = 5f;
	/// <summary>
	/// Last whole second shown; StartIntroAnimation sets it to 5, so the first step under 3
	/// seconds, where the ceiling is 3, passes the check.
	/// </summary>
	private int ceiledTime;

	void FixedUpdate () {
		if(!isStarted){
			return;
		}
		if(timeToStartBattle > 0){
			timeToStartBattle -= Time.fixedDeltaTime;
			if(timeToStartBattle < 3){
				// ceiledTime only goes down, so each number from 3 to 1 gets its own fade and
				// scale pulse exactly once; the last step, past zero, shows no 0.
				if(ceiledTime > Mathf.CeilToInt(timeToStartBattle) && timeToStartBattle > 0) {
					ceiledTime = Mathf.CeilToInt(timeToStartBattle);
					txtFlooredTime.text = ceiledTime.ToString();
					baFlooredText.Factor = 0;
					baFlooredText.From = 1;
					baFlooredText.To = 0;
					baFlooredText.Duration = 1;
					baFlooredText.PlayForward();

					bsFlooredText.Factor = 0;
					bsFlooredText.From = Vector3.one;
					bsFlooredText.To = Vector3.one * 1.5f;
					bsFlooredText.Duration = 1;
					bsFlooredText.PlayForward();
				}
			} else if(!string.Empty.Equals(txtFlooredTime.text)){
				txtFlooredTime.text = string.Empty;
			}
		} else if (!isInSecondAct){
			SecondAct();
		}

	}

	public void StartIntroAnimation(string leftName, string rightName, int leftRank, int rightRank, bool isRightMine){
		Debug.Log("StartIntroAnimation");
		isStarted = true;
		gameObject.SetActive(true);
		txtLeftName.text = leftName;
		txtRightName.text = rightName;
		txtLeftRank.text = leftRank.ToString();
		txtRightRank.text = rightRank.ToString();
		if(isRightMine){
			txtRightName.color = PlayerData.GameGreenColor;
			txtLeftName.color = Color.red;
		} else {
			txtRightName.color = Color.red;
			txtLeftName.color = PlayerData.GameGreenColor;
		}
		leftHUDCanvasGroup.alpha = 0;
		rightHUDCanvasGroup.alpha = 0;

		bpLeftName.CurveEvaluation = true;
		bpLeftName.Factor = 0;
		// The names begin 511 units off to each side and meet at zero over 2 seconds.
		bpLeftName.From = new Vector2(-511f, 0f);
		bpLeftName.To = Vector2.zero;
		bpLeftName.Duration = 2f;
		
		bpRightName.CurveEvaluation = true;
		bpRightName.Factor = 0;
		bpRightName.From = new Vector2(511f, 0f);
		bpRightName.To = Vector2.zero;
		bpRightName.Duration = 2f;
		
		bpLeftName.enabled = true;
		bpRightName.enabled = true;
		bpLeftName.PlayForward();
		bpRightName.PlayForward();
		
		baParent.Factor = 0;
		baParent.From = 0;
		baParent.To = 1;
		baParent.Duration = 1f;
		baParent.enabled = true;
		baParent.PlayForward();

		ceiledTime = Mathf.CeilToInt(timeToStartBattle);
		txtFlooredTime.text = ceiledTime.ToString();
		baFlooredText.Factor = 0;
		baFlooredText.From = 1;
		baFlooredText.To = 0;
		baFlooredText.Duration = 1;
		baFlooredText.PlayForward();
		
		bsFlooredText.Factor = 0;
		bsFlooredText.From = Vector3.one;
		bsFlooredText.To = Vector3.one * 1.5f;
		bsFlooredText.Duration = 1;
		bsFlooredText.PlayForward();
	}

	void SecondAct(){
		isInSecondAct = true;
		// Factor 1 with PlayReverse runs the panel fade from fully visible back to 0, and the
		// panel deactivates once that finishes.
		baParent.DeactivateOn = BetweenBase.Deactivate.Finish;
		baParent.Factor = 1;
		baParent.PlayReverse();
		
		baLeftHUD.From = 0;
		baLeftHUD.To = 1;
		baLeftHUD.Factor = 0f;
		// Listeners are added only here, and isInSecondAct lets SecondAct run just once, so each
		// listener is added a single time.
		baLeftHUD.OnFinish.AddListener (()=>{
			DestroyLeftCanvasGroup();
		});

		baRightHUD.From = 0;
		baRightHUD.To = 1;
		baRightHUD.Factor = 0f;
		baRightHUD.OnFinish.AddListener (()=>{
			DestroyRightCanvasGroup();
		});

		baLeftHUD.PlayForward();
		baRightHUD.PlayForward();
		
		bpLeftName.CurveEvaluation = false;
		bpLeftName.Factor = 0;
		// Starting from the current anchored positions keeps the second slide continuous with
		// wherever the first slide left the names.
		bpLeftName.From = rectLeft.anchoredPosition;
		bpLeftName.To = new Vector2(-233f, 233f);
		bpLeftName.Duration = 0.5f;
		
		bpRightName.CurveEvaluation = false;
		bpRightName.Factor = 0;
		bpRightName.From = rectRight.anchoredPosition;
		bpRightName.To = new Vector2(233f, 233f);
		bpRightName.Duration = 0.5f;
		
		bpLeftName.PlayForward();
		bpRightName.PlayForward();

		levelManagerScript.StartGame();
	}

	void DestroyLeftCanvasGroup(){
		Destroy(leftHUDCanvasGroup);
		if(gameObject.activeSelf){
			gameObject.SetActive(false);
		}
	}

	void DestroyRightCanvasGroup(){
		Destroy(rightHUDCanvasGroup);
		if(gameObject.activeSelf){
			gameObject.SetActive(false);
		}
	}
}
