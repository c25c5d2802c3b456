/*
 * Master page code-behind for the site's content pages; its load handler performs no work.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WordNestingAndGrouping
{
    public partial class Site1 : System.Web.UI.MasterPage
    {


        protected void Page_Load(object sender, EventArgs e)
        {


        }
    }
}
