using System.Windows.Forms;
using System.Security.Principal;


namespace ZENROTIX.Controller.Common
{
    /// <summary>
    /// Error MEssage infomation
    /// </summary>
    public class ConstErrorModule
    {
        /// <summary>
        /// Holds no members. It is only the type that can be created.
        /// </summary>
        public ConstErrorModule() 
        { 
        }
    }
}
