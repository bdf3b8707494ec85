using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace OperationScreen.Properties
{
    /// <summary>
    /// The operation screen's window bounds, kept per user (user.config) between runs. The
    /// defaults are the screen's reference size, 1024 x 768, at the top left corner.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Normal")]
        public FormWindowState WindowState
        {
            get { return (FormWindowState)this["WindowState"]; }
            set { this["WindowState"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1024, 768")]
        public Size Size
        {
            get { return (Size)this["Size"]; }
            set { this["Size"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0, 0")]
        public Point Location
        {
            get { return (Point)this["Location"]; }
            set { this["Location"] = value; }
        }
    }
}
