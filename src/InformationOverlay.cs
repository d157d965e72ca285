using UnityEngine;

public class InformationOverlay : MonoBehaviour
{
    public GameObject CloseButton;

    void Start()
    {
        // Clicking close destroys the whole overlay.
        EventDelegate.Add(CloseButton.GetComponent<UIButton>().onClick, DestroyOverlay); // ask to delete ourself when close is clicked
    }

    public void SetText(string setText)
    {
        // Needs children named "Label" and "Background". The label text is set first so its height
        // below reflects the new text.
        transform.Find("Label").GetComponent<UILabel>().text = setText; // set text of our label
        // A label 120 high gives a background 200 high.
        transform.Find("Background").GetComponent<UISprite>().height = transform.Find("Label").GetComponent<UILabel>().height + 80; // make sure the background fits, add 80 for padding
    }

    /// <summary>
    /// Destroy the overlay
    /// </summary>
    void DestroyOverlay()
    {
        Destroy(transform.gameObject);
    }
}
