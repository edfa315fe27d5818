// Stand-in for Unity's engine (UnityEngine.UI.Selectable, InputField), written from their callers. A Selectable that is not interactable shows as "(disabled)" in the host's screen print;
// Host.Type writes into an InputField.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField]
        private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }
    }

    public class InputField : Selectable
    {
        [SerializeField]
        private string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }
}
