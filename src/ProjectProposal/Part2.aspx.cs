/*
 * Builds a PowerPoint proposal deck from a template and sends it to the browser when the report
 * button is clicked. The click handler binds one fixed row of proposal fields, then Team and Cost
 * tables that GetCSVData reads from CSV files. It then processes the template and writes the
 * result to the response. Every BindData call must come before Process, and Process before Save.
 * Any exception is caught and shown in ErrorLabel instead of a file.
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
    public partial class Part2 : System.Web.UI.Page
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


                    template.Open(Page.MapPath(@"//templates//part2_template.pptx"));


                    DataBindingProperties groupProps = template.CreateDataBindingProperties();

                    // Values are matched to colNames by position, so both arrays must keep seven
                    // entries in the same order.
                    object[] values = new object[] { "Surgery Schedule", "January 1, 2014", "Under Review", "Dana Whitfield", "January 1, 2015", "6 months", "Software to schedule surgeries that require multiple resources such as surgeons, assistants, nurses, pre-op and post-op space, surgery theater, long-term recovery rooms."};
                    string[] colNames = new string[] { "Name", "Date", "ReviewStatus", "Leader", "Start", "Estimate", "Summary" };

                    template.BindData(values, colNames, "Proposal", groupProps);

                    DataTable dt = GetCSVData(Page.MapPath(@"//data//Team.csv"));
                    DataTable cost = GetCSVData(Page.MapPath(@"//data//Cost.csv"));

                    // This is set on the shared properties object just before the Team and Cost
                    // bindings, so both tables are limited to 10 rows per slide.
                    groupProps.MaxRowsPerSlide = 10;
                    template.BindData(dt, "Team", groupProps);
                    template.BindData(cost, "Cost", groupProps);
                    template.Process();

                    template.Save(Page.Response, "Part2_Output.pptx", false);
                }
            }
            catch (Exception ex)
            {
                ErrorLabel.Visible = true;

                // A licensing failure is recognised only by this text in the message; every other
                // exception shows its own message.
                if (ex.Message.Contains("General license key exception"))
                {
                    ErrorLabel.Text = "OfficeWriter does not appear to be installed on this machine. " +
                        "If you have not purchased OfficeWriter, you can download the evaluation version here: http://www.officewriter.com/officewriter-free-evaluation.aspx";
                }
                else
                    ErrorLabel.Text = ex.Message;
            }
        }


        /// <summary>
        /// Reads a comma-separated file whose first row gives the column names and returns its rows
        /// as a DataTable, disposing the parser on the way out.
        /// </summary>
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
