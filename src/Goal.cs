/*
 * Fills one goal card from a PlayerGoals entry: its translated text and the buy button's sprite.
 * The check mark shows only when the objective is completed, and that state also drops the text
 * alpha to 100 and greys the sprite.
 */
using UnityEngine;

using I2.Loc;
using TMPro;

public class Goal : MonoBehaviour 
{   	
	public TextMeshPro labelObjective;
	public GameObject Check;
	public tk2dSprite Sprite;
	public PlayerGoals PlayerGoal;

	void Start()
	{  		
	}

	void FixedUpdate() 
	{
	}

	public void Configure(PlayerGoals _goal)
	{
		PlayerGoal = _goal;
		labelObjective.text = PlayerGoal.GoalTranslation;
		Sprite.SetSprite(PlayerGoal.btBuyObject.BuySprite);
		Check.gameObject.SetActive(PlayerGoal.ObjectiveCompleted);

		labelObjective.faceColor = PlayerGoal.ObjectiveCompleted ? new Color32(253,239,209,100) : new Color32(253,239,209,255);
		Sprite.color = PlayerGoal.ObjectiveCompleted ? new Color32(115,115,115,255) : new Color32(255,255,255,255);

	}
}
