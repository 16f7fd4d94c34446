// Stand-in for the engine's text package (TMPro): a text component and its text.
namespace TMPro
{
    public class TMP_Text
    {
        public string text = "";
    }
}
