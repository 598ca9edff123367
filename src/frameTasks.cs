/*
 * Fills up to four objective panels once, at Start, from the four board tasks. A panel is shown
 * only when its task has an Objective. Its TextMeshPro child then gets the task text, and the
 * sprite at sphere/imageobjective is switched to the sprite the task's own tk2d sprite currently
 * shows. Each shown panel needs that child path and a text component.
 */
using UnityEngine;

public class frameTasks : MonoBehaviour {
	
	
	
	public Match3Board.Task BoardTask1;
	public Match3Board.Task  BoardTask2;
	public Match3Board.Task  BoardTask3;
	public Match3Board.Task  BoardTask4;
	
	public GameObject Task1;
	public GameObject Task2;
	public GameObject Task3;
	public GameObject Task4;
	
	// Use this for initialization
	void Start () {
		// A task with a null Objective hides its panel and skips the lookups below.
		Task1.SetActive(BoardTask1.Objective!=null);
		if(BoardTask1.Objective!=null)
		{
			Task1.GetComponentInChildren<TMPro.TextMeshPro>().text = BoardTask1.TaskText;
			Task1.transform.FindChild("sphere").FindChild("imageobjective").GetComponent<tk2dSprite>().SetSprite(BoardTask1.taskSprite.CurrentSprite.name);
		}
		
		Task2.SetActive(BoardTask2.Objective!=null);
		if(BoardTask2.Objective!=null)
		{
			Task2.GetComponentInChildren<TMPro.TextMeshPro>().text = BoardTask2.TaskText;
			Task2.transform.FindChild("sphere").FindChild("imageobjective").GetComponent<tk2dSprite>().SetSprite(BoardTask2.taskSprite.CurrentSprite.name);
		}
		
		Task3.SetActive(BoardTask3.Objective!=null);
		if(BoardTask3.Objective!=null)
		{
			Task3.GetComponentInChildren<TMPro.TextMeshPro>().text = BoardTask3.TaskText;
			Task3.transform.FindChild("sphere").FindChild("imageobjective").GetComponent<tk2dSprite>().SetSprite(BoardTask3.taskSprite.CurrentSprite.name);
		}
		
		Task4.SetActive(BoardTask4.Objective!=null);
		if(BoardTask4.Objective!=null)
		{
			Task4.GetComponentInChildren<TMPro.TextMeshPro>().text = BoardTask4.TaskText;
			Task4.transform.FindChild("sphere").FindChild("imageobjective").GetComponent<tk2dSprite>().SetSprite(BoardTask4.taskSprite.CurrentSprite.name);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
