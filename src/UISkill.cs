/*
 * Skill button that changes its look and clickability by SkillStatus and reports clicks through
 * the SkillOnClick delegate passed to OnInit. SetState handles locking, sprite swaps and
 * cooldowns. A cooldown is a coroutine that drains the coolDown fill, and setCoolDownEnable
 * cancels it. Awake reads cost and server renewal from GameCenter.GetSkillInfo.
 */
using UnityEngine;
using System.Collections;

public class UISkill : MonoBehaviour {
	public SkillType skilltype;
	public SkillStatus status;

	public string[] paramsList;
	public GameObject lockHolder;
	public UISprite skillSp;
	public string defaultSpriteName;
	public GameObject countHolder;
	public UILabel countLabel;
	public GameObject costHolder;
	public UILabel costLabel;
	public bool supportCooldown;
	public bool supprotCooldownReNew;

	public UISprite coolDown;

	private BoxCollider skillCollider;
	private int buyValue;
	public SkillSettingInfo nowInfo;

	private event SkillOnClick _SkillOnClick;

	private void Awake () {
		skillCollider = gameObject.GetComponent<BoxCollider> ();
		defaultSpriteName = skillSp.spriteName;
		nowInfo = GameCenter.GetSkillInfo (skilltype);
		// Missing settings mean no server renewal and a cost of 0.
		supprotCooldownReNew = nowInfo == null ? false : nowInfo.serverRenew;
		buyValue = nowInfo == null ? 0 : nowInfo.cost;
		if (costLabel != null) {
			costLabel.text = buyValue.ToString();
		}
	}

	private void Start () {
		UIEventListener.Get(this.gameObject).onClick = onSkillClick;
	}

	private void Update() {
		
	}
	
	public void OnInit (SkillOnClick skillonclick) {
		_SkillOnClick = skillonclick;
	}

	public void SetState (SkillStatus s,bool needReset,params object[] list) {
		switch (s) {
			case SkillStatus.Locked:
				lockHolder.SetActive(true);
				break;
			case SkillStatus.Enabled:
				// Without a reset the call is ignored while the cooldown overlay shows or the
				// skill is selected, and status keeps its old value.
				if (!needReset) {
					if (coolDown.gameObject.activeSelf || status == SkillStatus.OnSelected) {  //  如果正常访问情况 并且 按钮是冷却中 或当前已选中
						return;
					}
				}
				lockHolder.SetActive(false);
			if (skilltype == SkillType.LimitBuff || skilltype == SkillType.Auto || skilltype == SkillType.Diamond || skilltype == SkillType.Rage) {
					// Enabled uses the sprite name with every 2 turned into 1; OnSelected does the
					// reverse.
					skillSp.spriteName = skillSp.spriteName.Replace("2","1");
					if (supportCooldown) {
						setCoolDownEnable();
					}
				} else if (skilltype == SkillType.Mutiple) {
					if (supportCooldown) {
						setCoolDownEnable();
					}
					setEnable(true);
				skillSp.spriteName = "torpedo";
				}
				// Mutiple also reaches this point and ends up enabled; a torpedo is enabled only
				// when its count label holds a positive number, and its sprite comes from list[0].
				if (skilltype == SkillType.Torpedo) {
					setEnable((int.Parse(countLabel.text) > 0));
					skillSp.spriteName = list[0] as string;
				} else {
					setEnable(true);
				}
				skillSp.MakePixelPerfect();
				break;
			case SkillStatus.Disabled:
                    setEnable(false);
				break;
			case SkillStatus.OnSelected:
			if (skilltype == SkillType.LimitBuff || skilltype == SkillType.Auto || skilltype == SkillType.Diamond || skilltype == SkillType.Rage) {
					skillSp.spriteName = skillSp.spriteName.Replace("1","2");
					// With server renewal the overlay restarts and drains over the configured
					// duration.
					if (supprotCooldownReNew) {
						setCoolDownEnable();
						coolDown.gameObject.SetActive(true);
						StartCoroutine(waitSkillUseOver(nowInfo.duration));
					}
				} else if (skilltype == SkillType.Torpedo || skilltype == SkillType.Mutiple) {
					skillSp.spriteName = list[0] as string;
				}
				skillSp.MakePixelPerfect();
				break;
			case SkillStatus.OnCooldown:
				if (supportCooldown) {
							
					coolDown.gameObject.SetActive(true);
					// list[0] must be a boxed float, because unboxing any other numeric type
					// throws.
					StartCoroutine(waitSkillUseOver((float)list[0]));
				}
				break;
			default:
				break;
		}
		status = s;
	}

	private void onSkillClick(GameObject go) {
		if (lockHolder.activeSelf) {
			return;
		}
		// Clicks go through when the skill is enabled or selected, and in any status when it has
		// server renewal. Torpedo clicks also pass the sprite and the TorpedoType parsed from
		// paramsList[0].
		if (status == SkillStatus.Enabled || status == SkillStatus.OnSelected || supprotCooldownReNew)
		{
			switch (skilltype)
	        {
		        case SkillType.Torpedo:
		        {
					_SkillOnClick.Invoke(this,skilltype,status,skillSp.spriteName,(TorpedoType)int.Parse(paramsList[0]));
		            break;
		        }
		        default:
		        {
					_SkillOnClick.Invoke(this, skilltype, status);
		            break;
		        }
	        }			
		}
	}

	public void OnSetCount(int count) {
		if (countLabel != null) {
			countHolder.SetActive(count > 0);
			if (buyValue >= 0) {
				if (costHolder != null) {
					// The cost holder appears only when the count is 0; torpedoes show 0 and go
					// dark, while other skills blank the label.
					costHolder.SetActive(count > 0 ? false : true);
				}
				if(skilltype == SkillType.Torpedo) {
					countLabel.text = count.ToString();
					setEnable(count > 0);
				} else {
					countLabel.text = count > 0 ? count.ToString() : string.Empty;
				}
			}
		}
	}

	void setCoolDownEnable() {
		coolDown.gameObject.SetActive(false);
		// Stops every coroutine on this component, including a running cooldown drain, before
		// resetting the fill.
		StopAllCoroutines();
		coolDown.fillAmount = 1;
	}

	private IEnumerator waitSkillUseOver(float duration) {
		float time = duration;
		float tempTime = time;
		while (tempTime > 0) {
			// Fill is remaining time over total, e.g. a 10 second duration with 4 seconds gone
			// gives 0.6; a duration of 0 or less hides the overlay at once.
			coolDown.fillAmount = tempTime / time;
			yield return null;
			tempTime -= Time.deltaTime;
		}
		coolDown.gameObject.SetActive(false);
	}
	
	private void setEnable(bool enabled) {
		if (enabled) {
			skillCollider.enabled = true;
			skillSp.color = Color.white;
		} else {
			// A disabled torpedo keeps its collider, so it still receives clicks and is only
			// darkened.
			if (skilltype != SkillType.Torpedo) {
				skillCollider.enabled = false;
			}
			skillSp.color = Color.black;
		}
	}
}
