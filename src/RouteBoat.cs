using UnityEngine;
public class RouteBoat : MonoBehaviour
{
	public string Source = "";
	public string Destination = "";

	[HideInInspector]
	public GameObject[] mpWaypoints;

	private float[] mpDistances;
	private float mfDistanceTotal;
	private float mfDistanceFactor;
    private Spline mpSpline;

	public float Distance => mfDistanceTotal;
	public float DistanceFactor => mfDistanceFactor;

	public void SetWaypoints(GameObject[] pWaypoints)
	{
		mpWaypoints = pWaypoints;

		if (mpWaypoints == null)
		{
			Destroy(gameObject);
			return;
		}
	}

	public void CalculateDistances()
	{
		int nSplines = mpWaypoints.Length - 1;

		mpDistances = new float[nSplines];
		mfDistanceTotal = 0f;

		for (int fidx = 0; fidx < nSplines; ++fidx)
		{
			float fDist = Vector3.Distance(mpWaypoints[fidx].transform.position, mpWaypoints[fidx + 1].transform.position); 
			mpDistances[fidx] = fDist;
			mfDistanceTotal += fDist;
		}

		mfDistanceFactor = 1f / mfDistanceTotal;
	}
	
	public bool HasFinishedRoute(float fDistance)
	{
		return fDistance >= mfDistanceTotal;
	}

    public int GetCurrentSegment(float factor, bool bReverse)
    {
        return GetCurrentSegment(bReverse ? 1f - factor : factor);
    }

    public int GetCurrentSegment(float factor)
    {
        return mpSpline.GetSplineSegment(factor).StartNode.GetInstanceID();
    }

    public Vector3 GetPositionFromSpline (float factor, bool bReverse)
    {
        return GetPositionFromSpline(bReverse ? 1f - factor : factor);
    }

    public Vector3 GetPositionFromSpline(float factor)
    {
        return mpSpline.GetPositionOnSpline(factor);
    }

    Vector3 GetPositionFromSplineInternal (float factor)
    {
        float fProgressDistance = factor * mfDistanceTotal;

        //If the distance is the first waypoint or the last
        if (fProgressDistance <= 0)
            return mpWaypoints[0].transform.position;

        if (fProgressDistance >= mfDistanceTotal)
            return mpWaypoints[mpWaypoints.Length - 1].transform.position;

        float fDistanceTotal = 0f;
        float fDistance = 0f;

        for (int i = 0, n = mpDistances.Length; i < n; ++i)
        {
            fDistanceTotal += mpDistances[i];

            if (fProgressDistance < fDistanceTotal)
            {
                float fDif = (fProgressDistance - fDistance) / (fDistanceTotal - fDistance);

                Vector3 m0 = GetWaypointPos(i - 1);
                Vector3 m1 = GetWaypointPos(i);
                Vector3 m2 = GetWaypointPos(i + 1);
                Vector3 m3 = GetWaypointPos(i + 2);
                return PointOnCurve(m0, m1, m2, m3, fDif);
            }

            fDistance += mpDistances[i];
        }

        return Vector3.zero;
    }

    Vector3 GetWaypointPos(int idx)
    {
        if (idx < 0)
        {
            Vector3 v1 = mpWaypoints[0].transform.position;
            Vector3 v2 = mpWaypoints[1].transform.position;

            Vector3 v3 = v1 - v2;

            return v1 + v3;
        }

        if (idx > mpWaypoints.Length - 1)
        {
            Vector3 v1 = mpWaypoints[mpWaypoints.Length - 1].transform.position;
            Vector3 v2 = mpWaypoints[mpWaypoints.Length - 2].transform.position;

            Vector3 v3 = v1 - v2;

            return v1 + v3;
        }

        return mpWaypoints[idx].transform.position;
    }

    public Quaternion GetOrientationFromSpline(float factor, bool bReverse)
    {
        if (bReverse)
            return Quaternion.LookRotation(-mpSpline.GetTangentToSpline(1 - factor), Vector3.back);

        return Quaternion.LookRotation(mpSpline.GetTangentToSpline(factor), Vector3.back);

    }

    Quaternion GetOrientationFromSpline(float factor)
    {
        return mpSpline.GetOrientationOnSpline(factor);
    }

    Quaternion GetOrientationFromSplineInternal(float factor, bool bReverse)
    {
        factor = bReverse ? 1 - factor : factor;

        Vector3 vPos = GetPositionFromSpline(factor);
        Vector3 vNextPos = (GetPositionFromSpline(factor * 1.1f) - vPos).normalized;

        if (vNextPos == Vector3.zero)
        {
            return Quaternion.identity;
        }

        if (bReverse)
        {
            return Quaternion.LookRotation(-vNextPos, Vector3.back);
        }

        return Quaternion.LookRotation(vNextPos, Vector3.back);
    }

    public Vector3 GetPosition(float fDistance, bool bReverse)
	{
		if (bReverse)
			return GetPositionReverse(fDistance);

        return GetPosition(fDistance);
    }

    Vector3 GetPosition(float fDistance)
    {
        if (fDistance <= 0)
            return mpWaypoints[0].transform.position;

        if (fDistance >= mfDistanceTotal)
            return mpWaypoints[mpWaypoints.Length - 1].transform.position;

        float fDistanceTotal = 0f;
        float fDistance0 = 0f;

        for (int i = 0, n = mpDistances.Length; i < n; ++i)
        {
            fDistanceTotal += mpDistances[i];

            if (fDistance < fDistanceTotal)
            {
                float fDif = (fDistance - fDistance0) / (fDistanceTotal - fDistance0);
                return Vector3.Lerp(mpWaypoints[i].transform.position, mpWaypoints[i + 1].transform.position, fDif);
            }

            fDistance0 += mpDistances[i];
        }

        return Vector3.zero;
    }
	
    Vector3 GetPositionReverse(float fDistance)
    {
        if (fDistance <= 0)
            return mpWaypoints[mpWaypoints.Length - 1].transform.position;

        if (fDistance >= mfDistanceTotal)
            return mpWaypoints[0].transform.position;

        float fDistanceTotal = 0f;
        float fDistance0 = 0f;

        for (int i = mpDistances.Length - 1; i >= 0; --i)
        {
            fDistanceTotal += mpDistances[i];

            if (fDistance < fDistanceTotal)
            {
                float fDif = (fDistance - fDistance0) / (fDistanceTotal - fDistance0);
                return Vector3.Lerp(mpWaypoints[i + 1].transform.position, mpWaypoints[i].transform.position, fDif);
            }

            fDistance0 += mpDistances[i];
        }

        return Vector3.zero;
    }

    public Vector3 GetDirection(float fDistance, bool bReverse)
    {
        if (bReverse)
			return GetDirectionReverse(fDistance);

        return GetDirection(fDistance);
    }

    Vector3 GetDirection(float fDistance)
    {
        if (fDistance <= 0)
            return Vector3.Normalize(mpWaypoints[1].transform.position - mpWaypoints[0].transform.position);

        if (fDistance >= mfDistanceTotal)
            return Vector3.Normalize(mpWaypoints[mpWaypoints.Length - 1].transform.position - mpWaypoints[mpWaypoints.Length - 2].transform.position);

        float fTotalDistance = 0f;
        float fDistance0 = 0f;

        for (int i = 0, n = mpDistances.Length; i < n; ++i)
        {
            fTotalDistance += mpDistances[i];

            if (fDistance < fTotalDistance)
            {
                return Vector3.Normalize(mpWaypoints[i + 1].transform.position - mpWaypoints[i].transform.position);
            }

            fDistance0 += mpDistances[i];
        }

        return Vector3.zero;
    }

    Vector3 GetDirectionReverse(float fDistance)
    {
        if (fDistance <= 0)
            return Vector3.Normalize(mpWaypoints[mpWaypoints.Length - 2].transform.position - mpWaypoints[mpWaypoints.Length - 1].transform.position);

        if (fDistance >= mfDistanceTotal)
            return Vector3.Normalize(mpWaypoints[0].transform.position - mpWaypoints[1].transform.position);

        float fDistanceTotal = 0f;
        float fDistance0 = 0f;

        for (int i = mpDistances.Length - 1; i >= 0; --i)
        {
            fDistanceTotal += mpDistances[i];

            if (fDistance < fDistanceTotal)
            {
                return Vector3.Normalize(mpWaypoints[i].transform.position - mpWaypoints[i + 1].transform.position);
            }

            fDistance0 += mpDistances[i];
        }

        return Vector3.zero;
    }

	private void Start ()
	{
        if (!string.IsNullOrEmpty(Source) && !string.IsNullOrEmpty(Destination))
        {
            CalculateDistances();
            CInterfaceManager.instance.AddRoute(Source, Destination, this);           
            mpSpline = GetComponent<Spline>();
        }
        else
            gameObject.SetActive(false);
    }
#if UNITY_EDITOR
	void OnDrawGizmos()
	{
	}
#endif

    Vector3 PointOnCurve(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        Vector3 point;
        float tSqr = t * t;
        float tCube = tSqr * t;

        point.x = 0.5f * ((2f * p1.x) + (-p0.x + p2.x) * t + (2f * p0.x - 5f * p1.x + 4f * p2.x - p3.x) * (tSqr) + (-p0.x + 3f * p1.x - 3f * p2.x + p3.x) * (tCube));
        point.y = 0.5f * ((2f * p1.y) + (-p0.y + p2.y) * t + (2f * p0.y - 5f * p1.y + 4f * p2.y - p3.y) * (tSqr) + (-p0.y + 3f * p1.y - 3f * p2.y + p3.y) * (tCube));
        point.z = 0.5f * ((2f * p1.z) + (-p0.z + p2.z) * t + (2f * p0.z - 5f * p1.z + 4f * p2.z - p3.z) * (tSqr) + (-p0.z + 3f * p1.z - 3f * p2.z + p3.z) * (tCube));

        return point;
    }
}
