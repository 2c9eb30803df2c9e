// Stand-in for the skinning library SkinFramework (SkinningManager, DefaultSkin), which is not
// served here. The real component paints the window frame of its parent form in the skin's
// colours through Win32 hooks, which Mono does not have; this one gives the parent form the
// skin's colour when the form is handed in. Settings the form makes after that still win.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SkinFramework
{
    public enum DefaultSkin
    {
        Office2007Luna,
        Office2007Silver,
        Office2007Obsidian
    }

    public class SkinningManager : Component
    {
        private DefaultSkin defaultSkin = DefaultSkin.Office2007Luna;
        private Form parentForm;

        public DefaultSkin DefaultSkin
        {
            get { return defaultSkin; }
            set { defaultSkin = value; ApplySkin(); }
        }

        public Form ParentForm
        {
            get { return parentForm; }
            set { parentForm = value; ApplySkin(); }
        }

        /// <summary>
        /// The frame colour of each skin.
        /// </summary>
        private static Color SkinColor(DefaultSkin skin)
        {
            switch (skin)
            {
                case DefaultSkin.Office2007Silver:
                    return Color.FromArgb(208, 212, 221);
                case DefaultSkin.Office2007Obsidian:
                    return Color.FromArgb(83, 83, 83);
                default:
                    return Color.FromArgb(191, 219, 255);
            }
        }

        private void ApplySkin()
        {
            if (parentForm == null)
                return;
            parentForm.BackColor = SkinColor(defaultSkin);
        }
    }
}
