/*
 * Scenario list entry holding an id and a name, with three point sprites that show how much of the
 * scenario is completed.
 */
using UnityEngine;

public class ScenarioLabel : MonoBehaviour
{
	public UILabel ScenarioName;
	
	public UISprite ScenarioPoint1;
	public UISprite ScenarioPoint2;
	public UISprite ScenarioPoint3;

	public int mnID;

	public void SetScenario(int id, string name)
	{
		mnID = id;
		ScenarioName.text = name;
	}
	
	public void SetCompletedState(int num)
	{
		// The first num points are drawn at full alpha and the rest at 0.5; num 2 lights points 1
		// and 2 and dims point 3.
		num = Mathf.Clamp(num, 0, 3);

	    if (num < 1)
	    {
            ScenarioPoint1.alpha = 0.5f;
	    }
	    else
	    {
            ScenarioPoint1.alpha = 1;
	    }

	    if (num < 2)
	    {
            ScenarioPoint2.alpha = 0.5f;
	    }
	    else
	    {
            ScenarioPoint2.alpha = 1;
	    }

	    if (num < 3)
	    {
	        ScenarioPoint3.alpha = 0.5f;
	    }
	    else
	    {
	        ScenarioPoint3.alpha = 1;
	    }
	}
	
}
