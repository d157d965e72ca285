using UnityEngine;

public class ContactTracingObject : MonoBehaviour
{
    [SerializeField] UILabel textValue;
    [SerializeField] UISprite backgroundSprite;

    [SerializeField] Color colorA;
    [SerializeField] Color colorB;

    public void SetContactTracingValue(float tracingPercentage)
        { 
            tracingPercentage = Mathf.Clamp(tracingPercentage,0,100); 
            textValue.SetText(string.Format("{0}%",tracingPercentage));
            float t = tracingPercentage/100f;
            Color color = Color.Lerp(colorA,colorB,t);
            color.a = backgroundSprite.color.a;
            backgroundSprite.color = color;
        }
  
}
