namespace AMNameSpace
{
    using System.Windows.Forms;

    /// <summary>
    /// One page of a CWizardSheet. The sheet asks the active page before it moves: the page may
    /// refuse to be shown (OnSetActive) or left (OnKillActive), and picks where Back and Next
    /// go (0 = the adjacent page, a positive value = that page index, a negative value = stay).
    /// </summary>
    public class CWizardPage : UserControl
    {
        public virtual bool OnSetActive()
        {
            return true;
        }

        public virtual bool OnKillActive()
        {
            return true;
        }

        public virtual int OnWizardBack()
        {
            return 0;
        }

        public virtual int OnWizardNext()
        {
            return 0;
        }

        public virtual bool OnWizardFinish()
        {
            return true;
        }
    }
}
