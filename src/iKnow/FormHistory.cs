using System.Windows.Forms;

namespace iKnow
{
    /// <summary>
    /// The earlier records of a scanned ID (m_szFormHistoryName, m_szFormHistoryID, m_DataTableHistory).
    /// </summary>
    public class FormHistory : Form
    {
    }
}
