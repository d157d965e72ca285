using UnityEngine;
public class RouteNode : MonoBehaviour 
{
    bool mbIsEndNode;

    public void SetEndNode(bool isEnd)
	{
		mbIsEndNode = isEnd;
	}

#if UNITY_EDITOR
	void OnDrawGizmos()
	{
		if (mbIsEndNode)
		{
			Gizmos.color = Color.green;
		}
		else
		{
			Gizmos.color = Color.white;
		}

		Gizmos.DrawSphere(transform.position, 0.1f);
	}
#endif
}
