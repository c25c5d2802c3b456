/*
 * Produces the same proposal deck as Part2, then drops its final slide before sending it to the
 * browser. The click handler binds a fixed proposal row plus Team and Cost tables loaded by
 * GetCSVData, and processes the template. The processed template is then reopened as a
 * presentation and trimmed. It is saved to the response through the application object rather than
 * the template. Any exception is caught and shown in ErrorLabel.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SoftArtisans.OfficeWriter.PowerPointWriter;
using System.Data;
using System.Web.UI.HtmlControls;
using GenericParsing;

namespace ProjectProposal
{
    public partial class Part3 : System.Web.UI.Page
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


                    template.Open(Page.MapPath(@"//templates//part3_template.pptx"));


                    DataBindingProperties groupProps = template.CreateDataBindingProperties();

                     // Each value pairs with the column name at the same index, so values and
                     // colNames must stay aligned.
                     object[] values = new object[] { "Surgery Schedule", "January 1, 2014", "Under Review", "Dana Whitfield", "January 1, 2015", "6 months", "Software to schedule surgeries that require multiple resources such as surgeons, assistants, nurses, pre-op and post-op space, surgery theater, long-term recovery rooms."};
                    string[] colNames = new string[] { "Name", "Date", "ReviewStatus", "Leader", "Start", "Estimate", "Summary" };

                    template.BindData(values, colNames, "Proposal", groupProps);

                    DataTable dt = GetCSVData(Page.MapPath(@"//data//Team.csv"));
                    DataTable cost = GetCSVData(Page.MapPath(@"//data//Cost.csv"));

                    // Applies to the Team and Cost bindings that follow, limiting each of those
                    // tables to 10 rows per slide.
                    groupProps.MaxRowsPerSlide = 10;
                    template.BindData(dt, "Team", groupProps);
                    template.BindData(cost, "Cost", groupProps);
                    template.Process();

                    //open the processed template and remove the last slide
                    PowerPointApplication ppA = new PowerPointApplication();
                    // The presentation is opened from the already processed template, so the slide
                    // removed below is one from the filled-in output.
                    Presentation p = ppA.Open(template);

                    //remove the last slide of the template
                    int slideCount = p.Slides.Count;
                    // Delete takes a zero-based index, so count minus one is the last slide; with
                    // 5 slides this deletes index 4.
                    p.Slides.Delete(slideCount - 1);

                    //save updated file
                    ppA.Save(p, Page.Response, "Part3_Output.pptx", false);


                }
            }
            catch (Exception ex)
            {
                ErrorLabel.Visible = true;

                // Only a message containing this phrase triggers the installation hint; other
                // messages are shown unchanged.
                if (ex.Message.Contains("General license key exception"))
                {
                    ErrorLabel.Text = "OfficeWriter does not appear to be installed on this machine. " +
                        "If you have not purchased OfficeWriter, you can download the evaluation version here: http://www.officewriter.com/officewriter-free-evaluation.aspx";
                }
                else
                    ErrorLabel.Text = ex.Message;
            }
        }


        private DataTable GetCSVData(string csvFileName)
        {
            DataTable csvData;

            using (GenericParserAdapter parser = new GenericParserAdapter())
            {
                parser.SetDataSource(csvFileName);

                parser.ColumnDelimiter = ',';
                parser.FirstRowHasHeader = true;
                csvData = parser.GetDataTable();
            }
            return csvData;
        }
    }
}
