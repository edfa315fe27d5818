// Stand-in for Unity's engine (UnityEngine.UI.Text), written from its callers; the host's screen print
// shows its text.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        [SerializeField]
        private string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }
}
