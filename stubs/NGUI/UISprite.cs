// Stand-in for NGUI's UISprite: an atlas sprite widget. Holds the sprite name and fill amount;
// nothing is drawn.
public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;
}
