using System.Windows.Forms;

namespace iKnow
{
    /// <summary>
    /// Adds, edits and removes the assets or the staff of the custom database (m_szFormCustom).
    /// </summary>
    public class FormCustom : Form
    {
    }
}
