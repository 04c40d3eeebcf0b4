// Stand-in for the Unity engine's UI components: only the members that src/ calls. Each change a player
// would see is printed as one line naming the object.
namespace UnityEngine.UI
{
    /// <summary>
    /// Unity's Text, Button and Image are MonoBehaviours; here they are plain Components.
    /// </summary>
    public class Text : Component
    {
        private string value = string.Empty;

        public string text
        {
            get { return value; }
            set
            {
                // Null is kept as null here, whereas Unity's Text stores an empty string.
                if (this.value == value)
                    return;
                this.value = value;
                Engine.Print(Path + " text \"" + value + "\"");
            }
        }
    }

    public class Button : Component
    {
        private bool on = true;

        public bool interactable
        {
            get { return on; }
            set
            {
                if (on == value)
                    return;
                on = value;
                Engine.Print(Path + (value ? " interactable" : " not interactable"));
            }
        }
    }

    public class Image : Component
    {
        private Color tint = Color.white;
        private Sprite picture;

        public Color color
        {
            get { return tint; }
            set
            {
                if (tint.Equals(value))
                    return;
                tint = value;
                Engine.Print(Path + " colour " + value);
            }
        }

        public Sprite sprite
        {
            get { return picture; }
            set
            {
                if (picture == value)
                    return;
                picture = value;
                Engine.Print(Path + " sprite " + value?.name);
            }
        }
    }
}
