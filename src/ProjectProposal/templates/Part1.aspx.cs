/*
 * Fills a PowerPoint proposal template with one fixed set of proposal fields and sends the result
 * to the browser when the report button is clicked. Unlike the other parts, it binds no CSV tables
 * and sets no row limit. Only the Proposal source is bound before Process and Save. Failures are
 * caught and reported in ErrorLabel.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SoftArtisans.OfficeWriter.PowerPointWriter;
using System.Web.UI.HtmlControls;
using GenericParsing;

namespace ProjectProposal.templates
{
    public partial class Part1 : System.Web.UI.Page
    {


        protected void Page_Load(object sender, EventArgs e)
        {


        }

        protected void RunReport_Click(object sender, EventArgs e)
        {
            try
            {



                using (PowerPointTemplate template = new PowerPointTemplate())
                {


                    template.Open(Page.MapPath(@"//templates//part1_template.pptx"));


                    DataBindingProperties groupProps = template.CreateDataBindingProperties();

                    // Each value is matched to the column name at the same index in colNames, so
                    // the two arrays must stay aligned.
                    object[] values = new object[] { "Surgery Schedule", "January 1, 2014", "Under Review", "Dana Whitfield", "January 1, 2015", "6 months", "Software to schedule surgeries that require multiple resources such as surgeons, assistants, nurses, pre-op and post-op space, surgery theater, long-term recovery rooms."};
                    string[] colNames = new string[] { "Name", "Date", "ReviewStatus", "Leader", "Start", "Estimate", "Summary" };

                    template.BindData(values, colNames, "Proposal", groupProps); 
                  
                    template.Process();

                    template.Save(Page.Response, "Part1_Output.pptx", false);
                }
            }
            catch (Exception ex)
            {
                ErrorLabel.Visible = true;

                // A license-key failure is detected by message text and replaced with install
                // guidance; other errors show their raw message.
                if (ex.Message.Contains("General license key exception"))
                {
                    ErrorLabel.Text = "OfficeWriter does not appear to be installed on this machine. " +
                        "If you have not purchased OfficeWriter, you can download the evaluation version here: http://www.officewriter.com/officewriter-free-evaluation.aspx";
                }
                else
                    ErrorLabel.Text = ex.Message;
            }
        }

    }
}
