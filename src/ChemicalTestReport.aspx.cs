using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using MySqlConnector;

public partial class MasterForms_ChemicalTestReport : System.Web.UI.Page
{
    /// <summary>
    /// One AccessDB serves the whole page, and every helper shares its dbManager, which handles one
    /// command at a time. Each helper opens, runs and closes before the next starts, so helpers
    /// must not be called while a command or reader is still open.
    /// </summary>
    AccessDB dbobj = new AccessDB();
    /// <summary>
    /// A new page object is created for each request, so both fields start at 0 every time. ItemID
    /// is filled from the query string in Page_Load. challanid is set only inside btnPrint_Click.
    /// </summary>
    int ItemID;int challanid;

    private DataSet GetDataSet(string sql, int itemId)
    {
        string strConnString = System.Configuration.ConfigurationManager.ConnectionStrings["dbLIMSConnString"].ToString();
        MySqlDataAdapter da = new MySqlDataAdapter(sql, strConnString);
        da.SelectCommand.Parameters.AddWithValue("@ItemID", itemId);
        DataSet ds = new DataSet();
        da.Fill(ds);
        da.Dispose();
        return ds;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing ItemID converts to an empty string and leaves ItemID at 0. That skips the test
        // sections and the print status update. A non-numeric value throws FormatException. The
        // value is read on every request because page fields do not survive a postback.
        if (Convert.ToString(Request.QueryString["ItemID"]) != "")
        {
            ItemID = Convert.ToInt32(Request.QueryString["ItemID"]);
        }
        DataSet dschallan = getInternalChallanData();
        if (dschallan.Tables.Count > 0 && dschallan.Tables[0].Rows.Count > 0)
        {
            // Only these three roles get any report; for other roles the page builds nothing.
            if (Convert.ToString(Session["UserRole"]) == "Reviewing Officer" || Convert.ToString(Session["UserRole"]) == "Office Staff" || Convert.ToString(Session["UserRole"]) == "Testing Personnel")
            {

                // When the status is empty, the print button and radio keep their markup settings,
                // but the report is still built below.
                if (Convert.ToString(dschallan.Tables[0].Rows[0]["Status"]) != "")
                {
                    // Only a Released item shows the print button with the client-side PrintReport
                    // handler.
                    if (Convert.ToString(dschallan.Tables[0].Rows[0]["Status"]) == "Released")
                    {
                        btnPrint.Visible = true;
                        btnPrint.Attributes.Add("onclick", "PrintReport();");
                    }
                    else if (Convert.ToString(dschallan.Tables[0].Rows[0]["Status"]) == "Tested")
                    {
                        // For a Tested item, only the Reviewing Officer can see the custom-report
                        // option.
                        if (Convert.ToString(Session["UserRole"]) == "Testing Personnel" || Convert.ToString(Session["UserRole"]) == "Office Staff")
                        {
                            rdbtnCustomReport.Visible = false;
                        }
                        if (Convert.ToString(Session["UserRole"]) == "Reviewing Officer")
                        {
                            rdbtnCustomReport.Visible = true;
                            btnPrint.Attributes.Add("onclick", "PrintReport();");
                        }

                        // This repeats the outer role test, so for a Tested item the print button
                        // is always hidden at this point.
                        if (Convert.ToString(Session["UserRole"]) == "Reviewing Officer" || Convert.ToString(Session["UserRole"]) == "Office Staff" || Convert.ToString(Session["UserRole"]) == "Testing Personnel")
                        {
                            btnPrint.Visible = false;
                        }
                    }
                }
                // Controls built in code are not kept between requests, so the selected report is
                // rebuilt on every postback too. The radio selection decides which of the two
                // builders runs.
                if (rdbtninternalReport.Checked)
                {
                    BindReport();
                }
                else
                {
                    BindCustomeReport();
                }
            }
        }

        // On the first request this builds a second time, after the block above. Each builder
        // clears its container first, so the later build replaces the earlier one instead of
        // adding to it. This branch also runs when no challan row was found; the builders then
        // leave their containers empty.
        if (!IsPostBack && (Convert.ToString(Session["UserRole"]) == "Reviewing Officer" || Convert.ToString(Session["UserRole"]) == "Office Staff" || Convert.ToString(Session["UserRole"]) == "Testing Personnel"))
        {
            lblMsg.Visible = false;

            if (rdbtninternalReport.Checked)
            {
                BindReport();
            }
            else
            {
                BindCustomeReport();
            }
        }
    }

    /// <summary>
    /// This function is used to Bind Report of Particular ItemID
    /// </summary>
    public void BindReport()
    {
        // Builds the internal report into divid. It has a header (lab reference, report date,
        // party, sample and reference), then one block per test type: name, method, results grid,
        // remark and tester. Clearing divid first lets this run more than once per request without
        // duplicating the report.
        divid.Controls.Clear();

        // Nothing is rendered when the challan lookup returns no row; divid then stays empty.
        DataSet dschallan = getInternalChallanData();
        string Ref = ""; string reportdate = ""; string Lab_Ref_Date = ""; string TestTypeNm = ""; string ItemNm = ""; string CustNm = ""; string SampleDes = "";
        string SpecificationNm = "";
        string Remark = "";
        if (dschallan.Tables.Count > 0 && dschallan.Tables[0].Rows.Count > 0)
        {
            if (Convert.ToString(dschallan.Tables[0].Rows[0]["Cust_challanNo"]) != "")
            {
                // Values that reach the page are HTML-encoded once here. Later code joins them
                // into markup without encoding again.
                Ref = HttpUtility.HtmlEncode(Convert.ToString(dschallan.Tables[0].Rows[0]["Cust_challanNo"]));
            }

            if (Convert.ToString(dschallan.Tables[0].Rows[0]["Challandate"]) != "")
            {
                Lab_Ref_Date = Convert.ToString(dschallan.Tables[0].Rows[0]["Challandate"]);
            }
            if (Convert.ToString(dschallan.Tables[0].Rows[0]["ItemNm"]) != "")
            {
                ItemNm = HttpUtility.HtmlEncode(Convert.ToString(dschallan.Tables[0].Rows[0]["ItemNm"]));
            }
            if (Convert.ToString(dschallan.Tables[0].Rows[0]["CustNm"]) != "")
            {
                CustNm = HttpUtility.HtmlEncode(Convert.ToString(dschallan.Tables[0].Rows[0]["CustNm"]));
            }
            if(Convert.ToString(dschallan.Tables[0].Rows[0]["CustAddress"])!="")
            {
                // Name and address are encoded separately and joined with no separator.
                CustNm = CustNm + HttpUtility.HtmlEncode(Convert.ToString(dschallan.Tables[0].Rows[0]["CustAddress"]));
            }
            if (Convert.ToString(dschallan.Tables[0].Rows[0]["ItemDescription"]) != "")
            {
                SampleDes = HttpUtility.HtmlEncode(Convert.ToString(dschallan.Tables[0].Rows[0]["ItemDescription"]));
            }
            else
            {
                SampleDes = "--";
            }
            if (Convert.ToString(dschallan.Tables[0].Rows[0]["SpecNm"]) != "")
            {
                SpecificationNm = Convert.ToString(dschallan.Tables[0].Rows[0]["SpecNm"]);
            }
            // Date stored for the "Tested" status. An empty result makes the date cell fall back
            // to today's server date below.
            reportdate = HttpUtility.HtmlEncode(getReportDate(ItemID, "Tested"));
            HtmlTable mytable = new HtmlTable();
            
            HtmlTable mytable2 = new HtmlTable();
            mytable2.Width = "100%";
            mytable.Style.Add("border-collapse", "collapse");
            mytable.Width = "100%";
            HtmlTableRow myrow = new HtmlTableRow();
            HtmlTableCell mycell = new HtmlTableCell();
            //---ROW-1--STARTS HERE------                
            myrow = new HtmlTableRow();

            mycell = new HtmlTableCell();
            mycell.InnerHtml = "QUAVIBEX TECHNOLOGISTS";
            mycell.Attributes.Add("class", "myReportFont");
            mycell.Style.Add("font-weight", "bold");

            mycell.ColSpan = 2;
            mycell.Align = "Center";
            myrow.Controls.Add(mycell);
            mytable.Controls.Add(myrow);

            myrow = new HtmlTableRow();
            mycell = new HtmlTableCell();
            mycell.InnerHtml = "Plot 1, Sample Industrial Area, Example City-000000";
            mycell.Style.Add("font-weight", "bold");
            mycell.Attributes.Add("class", "myReportFont");
            mycell.ColSpan = 2;
            mycell.Align = "Center";
            myrow.Controls.Add(mycell);
            mytable.Controls.Add(myrow);
            //---ROW-1--ENDS HERE------
            myrow = new HtmlTableRow();
            mycell = new HtmlTableCell();
            mycell.Align = "Center";
            mycell.InnerHtml = "&nbsp;";
            mycell.ColSpan = 2;
            mycell.Height = "23px";
            myrow.Controls.Add(mycell);
            mytable.Controls.Add(myrow);

            //---ROW-2--STARTS HERE------
            myrow = new HtmlTableRow();
            mycell = new HtmlTableCell();
            mycell.ColSpan = 2;
            // mytable2 is attached to the outer table here, before any rows are added to it. Rows
            // added later still appear, because the control tree is written out only when the page
            // renders.
            mycell.Controls.Add(mytable2);
            myrow.Controls.Add(mycell);
            mytable.Controls.Add(myrow);
            //---ROW-2--ENDS HERE------
            myrow = new HtmlTableRow();
            mycell = new HtmlTableCell();
            mycell.Width = "15%";
            mycell.Align = "left";
            mycell.InnerHtml = "Lab Ref.:";
            mycell.Style.Add("font-weight", "bold");
            mycell.Attributes.Add("class", "myReportFont");

            myrow.Controls.Add(mycell);
            mycell = new HtmlTableCell();
            mycell.Width = "25%";
            mycell.Align = "left";
            mycell.InnerHtml = ItemNm;
            mycell.Style.Add("font-weight", "bold");
            mycell.Attributes.Add("class", "myReportFont");
            myrow.Controls.Add(mycell);

            mycell = new HtmlTableCell();
            mycell.Width = "15%";
            mycell.Align = "center";
            mycell.InnerHtml = "Date :";
            mycell.Style.Add("font-weight", "bold");
            mycell.Attributes.Add("class", "myReportFont");
            myrow.Controls.Add(mycell);
            mycell = new HtmlTableCell();
            mycell.Width = "25%";
            mycell.Align = "left";

            DateTime d = DateTime.Now;
            if (reportdate == "")
            {
                // Fallback: the server's current date as dd-MMM-yyyy, with the month abbreviation
                // taken from the current culture.
                mycell.InnerHtml = Convert.ToString(d.ToString("dd-MMM-yyyy"));
            }
            else
            {
                mycell.InnerHtml = reportdate;
            }

            mycell.Style.Add("font-weight", "bold");
            mycell.Attributes.Add("class", "myReportFont");
            myrow.Controls.Add(mycell);
            mytable2.Controls.Add(myrow);

            //---ROW-3--STARTS HERE------
            myrow = new HtmlTableRow();
            mycell = new HtmlTableCell();

            HtmlTable myespritetable = new HtmlTable();
            myespritetable.Width = "100%";
            myespritetable.Style.Add("border-collapse", "collapse");
            myespritetable.Width = "100%";
            myespritetable.BgColor = "transparent";
            // Border 1 with the top, left and right styles set to none leaves only the bottom edge
            // drawn, as a black line under the header block.
            myespritetable.Border = 1;
            myespritetable.Style.Add("cellpadding", "0");
            mycell.Align = "Center";
            myespritetable.Style.Add("border-right-style", "none");
            myespritetable.Style.Add("border-left-style", "none");
            myespritetable.Style.Add("border-top-style", "none");
            myespritetable.Style.Add("border-bottom-color", "black");
            myrow.Controls.Add(mycell);
            myespritetable.Controls.Add(myrow);
            myrow = new HtmlTableRow();
            mycell = new HtmlTableCell();
            mycell.ColSpan = 4;
            mycell.Controls.Add(myespritetable);
            myrow.Controls.Add(mycell);
            mytable2.Controls.Add(myrow);
            //---ROW-3--ENDS HERE------

            //---ROW-4--STARTS HERE------
            myrow = new HtmlTableRow();
            mycell = new HtmlTableCell();
            myespritetable = new HtmlTable();
            myespritetable.Width = "100%";
            myespritetable.Style.Add("border-collapse", "collapse");
            myespritetable.Width = "100%";
            myrow = new HtmlTableRow();
            mycell = new HtmlTableCell();
            mycell.Align = "left";
            mycell.Width = "35%";
            mycell.Attributes.Add("class", "myReportFont");
            mycell.InnerHtml = "Party's Name & Address :";
            myrow.Controls.Add(mycell);
            myrow.Controls.Add(mycell);
            myespritetable.Controls.Add(myrow);

            mycell = new HtmlTableCell();
            mycell.Attributes.Add("class", "myReportFont");
            mycell.Style.Add("font-weight", "bold");
            mycell.InnerHtml = CustNm;
            mycell.Align = "left";
            myrow.Controls.Add(mycell);
            myespritetable.Controls.Add(myrow);
            myrow = new HtmlTableRow();
            mycell = new HtmlTableCell();           
            mycell.ColSpan = 4;
            mycell.Controls.Add(myespritetable);
            myrow.Controls.Add(mycell);
            mytable2.Controls.Add(myrow);


            //---ROW-4--ENDS HERE------
            //---ROW-5--STARTS HERE------
            myrow = new HtmlTableRow();
            mycell = new HtmlTableCell();
            HtmlTable myespritetable2 = new HtmlTable();
            myespritetable2.Width = "100%";
            myespritetable2.Style.Add("border-collapse", "collapse");
            myespritetable2.Width = "100%";
            myespritetable2.BgColor = "transparent";
            myespritetable2.Border = 1;
            myespritetable2.Height = "0%";
            mycell.Align = "Center";
            myespritetable2.Style.Add("border-right-style", "none");
            myespritetable2.Style.Add("border-left-style", "none");
            myespritetable2.Style.Add("border-top-style", "none");
            myespritetable2.Style.Add("border-bottom-color", "black");
            myrow.Controls.Add(mycell);
            myespritetable2.Controls.Add(myrow);
            myrow = new HtmlTableRow();
            mycell = new HtmlTableCell();
            mycell.ColSpan = 4;
            mycell.Controls.Add(myespritetable2);
            myrow.Controls.Add(mycell);
            mytable2.Controls.Add(myrow);
            //---ROW-5--ENDS HERE------

            myespritetable = new HtmlTable();
            myespritetable.Width = "100%";
            myespritetable.Style.Add("border-collapse", "collapse");
            myespritetable.Width = "100%";
            //---ROW-6--STARTS HERE------
            myrow = new HtmlTableRow();
            mycell = new HtmlTableCell();
            mycell.Align = "left";
            mycell.InnerHtml = "Sample Description :";
            mycell.Attributes.Add("class", "myReportFont");
            myrow.Controls.Add(mycell);
            mycell.Width = "25%";
            myrow.Controls.Add(mycell);
            myespritetable.Controls.Add(myrow);


            mycell = new HtmlTableCell();
            mycell.Attributes.Add("class", "myReportFont");
            if (SampleDes != "")
            {
                mycell.InnerHtml = SampleDes;
            }
            else
            {
                mycell.InnerHtml = "--";
            }

            mycell.Align = "left";
            myrow.Controls.Add(mycell);

            myespritetable.Controls.Add(myrow);
            //---ROW-6--ENDS HERE------
            //---ROW-7--STARTS HERE------
            myrow = new HtmlTableRow();
            mycell = new HtmlTableCell();
            mycell.Align = "Center";
            mycell.InnerHtml = "&nbsp;";
            mycell.ColSpan = 2;
            mycell.Height = "5px";
            myrow.Controls.Add(mycell);
            myespritetable.Controls.Add(myrow);
            //---ROW-7--ENDS HERE------
            //---ROW-8--STARTS HERE------
            myrow = new HtmlTableRow();
            mycell = new HtmlTableCell();
            mycell.Align = "left";
            mycell.InnerHtml = "Ref :";
            mycell.Attributes.Add("class", "myReportFont");
            myrow.Controls.Add(mycell);
            myrow.Controls.Add(mycell);
            myespritetable.Controls.Add(myrow);

            mycell = new HtmlTableCell();
            mycell.Attributes.Add("class", "myReportFont");
            mycell.InnerHtml =Ref;
            mycell.Align = "left";
            myrow.Controls.Add(mycell);
            //---ROW-8--ENDS HERE------
            myespritetable.Controls.Add(myrow);
            myrow = new HtmlTableRow();
            mycell = new HtmlTableCell();
            mycell.ColSpan = 4;
            mycell.Controls.Add(myespritetable);            
            myrow.Controls.Add(mycell);
            mytable2.Controls.Add(myrow);

            string strTestMethod = "";
            HtmlTable testtable = null;
            int TestID = 0; int TestTypeID = 0; int quantity = 0;
            // With no ItemID the per-test sections are skipped and only the header is rendered.
            if (ItemID !=0)
            {
                dbobj.dbManager.Open();
                // The count passed to CreateParameters must equal the number of AddParameters
                // calls, with indices 0 to n-1. Output parameters are later read back by index, so
                // their positions must stay fixed. The 150 on each text output is the size
                // declared for the returned value.
                dbobj.dbManager.CreateParameters(11);
                dbobj.dbManager.AddParameters(0, "@flag", 13);
                dbobj.dbManager.AddParameters(1, "@TestID", 0);
                dbobj.dbManager.AddParameters(2, "@ItemID", ItemID);
                dbobj.dbManager.AddParameters(3, "@ParaID", "0");
                dbobj.dbManager.AddParameters(4, "@TestTypeID", "0");
                dbobj.dbManager.AddParameters(5, "@SampleIterationNo", "0");
                dbobj.dbManager.AddParameters(6, "@Result", "");
                dbobj.dbManager.AddParameters(7, "@Remark", "");
                dbobj.dbManager.AddParameters(8, "@ResultId", 0, ParameterDirection.Output);
                dbobj.dbManager.AddParameters(9, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
                dbobj.dbManager.AddParameters(10, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
                // One row per test type assigned to the item; each row becomes its own block in
                // the report.
                DataSet dstesttypes = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbSampleTestDetails");
                // Closed before the loop because getTestMethod, getQuantity, getTestRemark,
                // getAtleastOneNumericParaDataType and getTesterName each reopen the shared
                // dbManager.
                dbobj.dbManager.Close();
                dbobj.dbManager.Dispose();
                if (dstesttypes.Tables.Count > 0 && dstesttypes.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dstesttypes.Tables[0].Rows.Count; i++)
                    {
                        if (Convert.ToString(dstesttypes.Tables[0].Rows[i]["TestID"]) != "")
                        {
                            TestID = Convert.ToInt32(dstesttypes.Tables[0].Rows[i]["TestID"]);
                        }
                        if (Convert.ToString(dstesttypes.Tables[0].Rows[i]["TestTypeID"]) != "")
                        {
                            TestTypeID = Convert.ToInt32(dstesttypes.Tables[0].Rows[i]["TestTypeID"]);
                        }
                        if (TestID != 0 && TestTypeID != 0)
                        {
                            strTestMethod = getTestMethod(TestID, TestTypeID);
                        }
                        // Number of sample iterations for this test type. It sets how many result
                        // columns the grid has. 0 gives no iteration columns and no -NA- cells.
                        quantity = getQuantity(TestTypeID);
                        testtable = new HtmlTable();

                        // Last non-empty remark for this test and test type, or "" when there is
                        // none.
                        Remark = getTestRemark(TestID, TestTypeID);
                         if (Convert.ToString(dstesttypes.Tables[0].Rows[i]["TestTypeNm"]) != "")
                            {
                                TestTypeNm = HttpUtility.HtmlEncode(Convert.ToString(dstesttypes.Tables[0].Rows[i]["TestTypeNm"]));
                            }
                            else
                            {
                                TestTypeNm = "";
                            }
                            testtable.Style.Add("border-collapse", "collapse");
                            testtable.Width = "100%";
                            testtable.CellPadding = 2;
                             testtable.CellSpacing = 2;
                    
                                 HtmlTableRow mytestrow = new HtmlTableRow();
                                 HtmlTableCell mytestcell = new HtmlTableCell();
    
                                 HtmlTableRow myespritrow = new HtmlTableRow();
                                 HtmlTableCell myespritecell = new HtmlTableCell();
                     
                                DataSet dslab = new DataSet(); 
                                        mytestrow = new HtmlTableRow();
                                        mytestcell = new HtmlTableCell();
                                        mytestrow = new HtmlTableRow();     
                                        mytestcell.Attributes.Add("class", "myReportFont");
                                        mytestcell.ColSpan = 2;
                                        mytestcell.Style.Add("font-weight", "bold");
                                    
                                        if (TestTypeNm != "")
                                        {
                                            mytestcell.InnerHtml = TestTypeNm;                                            
                                        }
                                        else
                                        {
                                            mytestcell.InnerHtml = "--";
                                        }
                                        mytestcell.Align = "left";
                                        mytestrow.Controls.Add(mytestcell);
                                        testtable.Controls.Add(mytestrow);
                                        //---ROW-11--ENDS HERE------                                                     
                                       
                                        mytestrow = new HtmlTableRow();
                                        mytestcell = new HtmlTableCell();
                                        mytestcell.Attributes.Add("class", "myReportFont");
                                        mytestcell.InnerHtml = "Test Method  ";
                                        mytestcell.Align = "left";
                                        mytestcell.Width = "25%";
                                        mytestrow.Controls.Add(mytestcell); 
                                        mytestcell = new HtmlTableCell();
                                        mytestcell.Align = "left";
                                        if(strTestMethod!="")
                                        {
                                            mytestcell.InnerHtml = HttpUtility.HtmlEncode(strTestMethod);
                                        } 
                                        else
                                        {
                                            mytestcell.InnerHtml = "--&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;";
                                        }
                                        mytestcell.Width = "75%";
                                        mytestrow.Controls.Add(mytestcell);
                                        testtable.Controls.Add(mytestrow);

                                        //---ROW-12--ENDS HERE------
                                        //---ROW-13--STARTS HERE------
                                        HtmlTable myresulttable = new HtmlTable();
                                        myresulttable.Width = "100%";
                                        myresulttable.CellPadding = 0;
                                        myresulttable.CellSpacing = 0;
                                        myresulttable.Style.Add("border-collapse", "collapse");                                        
                                        mytestrow = new HtmlTableRow();
                                        mytestcell = new HtmlTableCell(); 
                                        mytestcell.Attributes.Add("class", "myReportFont");                                  
                                        mytestcell.Controls.Add(myresulttable);
                                        mytestcell.Align = "left";
                                        mytestcell.Width = "100%";
                                        mytestrow.Controls.Add(mytestcell);
                                        mytestcell.ColSpan = 4;
                                        mytestrow.Controls.Add(mytestcell);
                                        testtable.Controls.Add(mytestrow);
                                        mytestrow = new HtmlTableRow();
                                        mytestcell = new HtmlTableCell();
                                        mytestcell.Attributes.Add("class", "myReportFont");
                                        mytestcell.InnerHtml = "<b>Lab Ref : </b>";
                                        mytestcell.Width = "20%";
                                        // Header row of the results grid: "Lab Ref", a blank
                                        // column over the unit column, one column per iteration,
                                        // the R/V or blank column, then an empty trailing cell.
                                        mytestrow.Style.Add("background-color", "#B87333");
                                        mytestrow.Controls.Add(mytestcell);
                                        mytestcell = new HtmlTableCell();
                                        mytestcell.Attributes.Add("class", "myReportFont");
                                        mytestcell.Align = "center";
                                        mytestcell.Width = "10%";
                                        mytestcell.InnerHtml = "<b>&nbsp;</b>";
                                        mytestrow.Controls.Add(mytestcell);

                                        for (int j = 1; j <= quantity; j++)
                                        {
                                            mytestcell = new HtmlTableCell();
                                            mytestcell.Attributes.Add("class", "myReportFont");
                                            mytestcell.Align = "right";
                                            mytestcell.Width = "15%";
                                            // ItemNm was encoded above, so it is joined here
                                            // without encoding again. With ItemNm "X" and quantity
                                            // 3 the headings read X-1, X-2, X-3.
                                            mytestcell.InnerHtml ="<b>" + ItemNm + "-" +j.ToString() + "</b>";
                                            mytestrow.Controls.Add(mytestcell);
                                        }
                                        // A test type with at least one numeric parameter gets the
                                        // R/V heading. Otherwise a blank cell keeps the column
                                        // count the same, so the rows below line up.
                                        if (getAtleastOneNumericParaDataType(TestTypeID) != 0)
                                        {
                                            mytestcell = new HtmlTableCell();
                                            mytestcell.Attributes.Add("class", "myReportFont");
                                            mytestcell.Align = "center";
                                            mytestcell.Width = "20%";
                                            mytestcell.InnerHtml = "<b>R/V</b>";
                                            mytestrow.Controls.Add(mytestcell);
                                        }
                                        else
                                        {
                                             mytestcell = new HtmlTableCell();
                                             mytestcell.Attributes.Add("class", "myReportFont");
                                            mytestcell.Align = "center";
                                            mytestcell.Width = "20%";
                                            mytestcell.InnerHtml = "<b>&nbsp;</b>";
                                            mytestrow.Controls.Add(mytestcell);
                                        
                                        }
                                        mytestcell = new HtmlTableCell();
                                        mytestcell.Attributes.Add("class", "myReportFont");
                                        mytestcell.Align = "center";
                                        mytestcell.Width = "10%";                                       
                                        mytestrow.Controls.Add(mytestcell);
                                       
                                        myresulttable.Controls.Add(mytestrow);
                                        //---ROW-13--ENDS HERE------
                                        //---ROW-14--STARTS HERE------
                                        dbobj.dbManager.Open();
                                        dbobj.dbManager.CreateParameters(12);
                                        dbobj.dbManager.AddParameters(0, "@flag", 10);
                                        dbobj.dbManager.AddParameters(1, "@ParaID", ItemID);
                                        dbobj.dbManager.AddParameters(2, "@ParaNm", "temp");
                                        dbobj.dbManager.AddParameters(3, "@ParaNomenclature", "temp");
                                        dbobj.dbManager.AddParameters(4, "@ParaDescription", "temp");
                                        dbobj.dbManager.AddParameters(5, "@TestTypeID", TestTypeID);
                                        dbobj.dbManager.AddParameters(6, "@Unit", "");
                                        dbobj.dbManager.AddParameters(7, "@ParaDataType", "");
                                        dbobj.dbManager.AddParameters(8, "@SetAsDefault", "0");
                                        dbobj.dbManager.AddParameters(9, "@ResultId", "inoutparam", ParameterDirection.Output, 150);
                                        dbobj.dbManager.AddParameters(10, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
                                        dbobj.dbManager.AddParameters(11, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
                                        // Parameters defined for this test type, one grid row
                                        // each: name, unit, one result per iteration, then the
                                        // limit text.
                                        dslab = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbTestParaMaster");
                                        dbobj.dbManager.Close();
                                        dbobj.dbManager.Dispose();
                                        for (int j = 0; j < dslab.Tables[0].Rows.Count; j++)
                                        {
                                            myespritrow = new HtmlTableRow();
                                            myespritecell = new HtmlTableCell();
                                            myespritecell.Attributes.Add("class", "myReportFont");
                                            myespritecell.Align = "Left";
                                            myespritecell.InnerHtml = HttpUtility.HtmlEncode(Convert.ToString(dslab.Tables[0].Rows[j]["ParaNm"]));
                                            myespritrow.Controls.Add(myespritecell);

                                            myespritecell = new HtmlTableCell();
                                            myespritecell.Attributes.Add("class", "myReportFont");
                                            myespritecell.Align = "Left";                                            
                                            if (Convert.ToString(dslab.Tables[0].Rows[j]["UnitNm"]) != "")
                                            {
                                                myespritecell.InnerHtml = HttpUtility.HtmlEncode(Convert.ToString(dslab.Tables[0].Rows[j]["UnitNm"]));
                                            }
                                            
                                            myespritrow.Controls.Add(myespritecell);
                                            // Results for one parameter of this item. This costs
                                            // one database round trip per parameter per test type,
                                            // so report time grows with both counts.
                                            dbobj.dbManager.Open();
                                            dbobj.dbManager.CreateParameters(11);
                                            dbobj.dbManager.AddParameters(0, "@flag", 11);
                                            dbobj.dbManager.AddParameters(1, "@TestID", "0");
                                            dbobj.dbManager.AddParameters(2, "@ItemID", Convert.ToInt32(ItemID));
                                            dbobj.dbManager.AddParameters(3, "@ParaID", Convert.ToInt32(dslab.Tables[0].Rows[j]["ParaID"]));
                                            dbobj.dbManager.AddParameters(4, "@TestTypeID", TestTypeID);
                                            dbobj.dbManager.AddParameters(5, "@SampleIterationNo", "0");
                                            dbobj.dbManager.AddParameters(6, "@Result", "");
                                            dbobj.dbManager.AddParameters(7, "@Remark", "");
                                            dbobj.dbManager.AddParameters(8, "@ResultId", 0, ParameterDirection.Output);
                                            dbobj.dbManager.AddParameters(9, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
                                            dbobj.dbManager.AddParameters(10, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
                                            DataSet ds = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbSampleTestDetails");
                                            dbobj.dbManager.Close();
                                            dbobj.dbManager.Dispose();
                                            if (ds.Tables.Count > 0)
                                            {
                                                if (ds.Tables[0].Rows.Count > 0)
                                                {
                                                    for (int k = 0; k < ds.Tables[0].Rows.Count; k++)
                                                    {
                                                        // Only result rows for the current parameter add a
                                                        // cell. The cells appear left to right in the order
                                                        // the procedure returns them, under the headings
                                                        // X-1, X-2 and so on.
                                                        if (Convert.ToInt32(dslab.Tables[0].Rows[j]["ParaID"]) == Convert.ToInt32(ds.Tables[0].Rows[k]["ParaID"]))
                                                        {
                                                            myespritecell = new HtmlTableCell();
                                                            myespritecell.Attributes.Add("class", "myReportFont");
                                                            myespritecell.Align = "right";
                                                            if (Convert.ToString(ds.Tables[0].Rows[k]["ParaDataType"]) != "")
                                                            {
                                                                if (Convert.ToString(ds.Tables[0].Rows[k]["ParaDataType"]) == "1")
                                                                {
                                                                    if (Convert.ToString(ds.Tables[0].Rows[k]["Result"]) != "")
                                                                    {
                                                                        // Type "1" results are converted to decimal. Decimal
                                                                        // keeps the scale of the stored value, so "12.50"
                                                                        // prints as "12.50". If the value is text, parsing
                                                                        // uses the current culture, and non-numeric text
                                                                        // throws FormatException. Digits need no HTML
                                                                        // encoding, unlike the text branches below.
                                                                        myespritecell.InnerHtml = Convert.ToDecimal(ds.Tables[0].Rows[k]["Result"]).ToString();
                                                                    }
                                                                    else
                                                                    {
                                                                        myespritecell.InnerHtml = "-NA-";
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    if (Convert.ToString(ds.Tables[0].Rows[k]["Result"]) != "")
                                                                    {
                                                                        myespritecell.InnerHtml = HttpUtility.HtmlEncode(Convert.ToString(ds.Tables[0].Rows[k]["Result"]).ToString());
                                                                    }
                                                                    else
                                                                    {
                                                                        myespritecell.InnerHtml = "-NA-";
                                                                    }
                                                                }
                                                            }
                                                             else
                                                            {
                                                                if (Convert.ToString(ds.Tables[0].Rows[k]["Result"]) != "")
                                                                {
                                                                    myespritecell.InnerHtml = HttpUtility.HtmlEncode(Convert.ToString(ds.Tables[0].Rows[k]["Result"]).ToString());
                                                                }
                                                                else
                                                                {
                                                                    myespritecell.InnerHtml = "-NA-";
                                                                }
                                                            }
                                                            myespritrow.Controls.Add(myespritecell);
                                                        }
                                                        myresulttable.Controls.Add(myespritrow);
                                                    }
                                                }
                                                else
                                                {
                                                    // With no results at all, one -NA- per iteration
                                                    // keeps the row as wide as the header.
                                                    for (int l = 0; l < quantity; l++)
                                                    {
                                                        myespritecell = new HtmlTableCell();
                                                        myespritecell.Attributes.Add("class", "myReportFont");
                                                        myespritecell.Align = "right";
                                                        myespritecell.InnerHtml = "-NA-";
                                                        myespritrow.Controls.Add(myespritecell);
                                                        
                                                    }                                            
                                                }
                                            }
                                            // Last column holds the limit text for numeric
                                            // parameters (type "1"). Other types, and rows with no
                                            // type, get a non-breaking space so the cell still
                                            // takes up space.
                                            myespritecell = new HtmlTableCell();
                                            myespritecell.Attributes.Add("class", "myReportFont");
                                            myespritecell.Align = "center";
                                            if (Convert.ToString(dslab.Tables[0].Rows[j]["ParaDataType"]) != "")
                                            {
                                                if (Convert.ToString(dslab.Tables[0].Rows[j]["ParaDataType"]) == "1")
                                                {
                                                    // Limits arrive as text, and zero counts only when
                                                    // it is exactly "0.000", so "0" or "0.00" are
                                                    // treated as real limits. Min "2.000" with Max
                                                    // "5.000" gives "2.000   To   5.000". Min "2.000"
                                                    // with Max "0.000" or an empty Max gives "2.000
                                                    // Min.". Min "0.000" with Max "5.000" gives "5.000
                                                    // Max.". Min "0.000" with an empty Max still gives
                                                    // "0.000 Min.", because the empty-Max test comes
                                                    // before the Max-only test. An empty Min with a set
                                                    // Max, both empty, and both at "0.000" all end in
                                                    // "--".
                                                    if (Convert.ToString(dslab.Tables[0].Rows[j]["MinValue"]) != "" && Convert.ToString(dslab.Tables[0].Rows[j]["MinValue"]) != "0.000" && Convert.ToString(dslab.Tables[0].Rows[j]["MaxValue"]) != "" && Convert.ToString(dslab.Tables[0].Rows[j]["MaxValue"]) != "0.000")
                                                    {
                                                        myespritecell.InnerHtml = Convert.ToString(dslab.Tables[0].Rows[j]["MinValue"]) + "   To   " + Convert.ToString(dslab.Tables[0].Rows[j]["MaxValue"]);
                                                    }
                                                    else if (Convert.ToString(dslab.Tables[0].Rows[j]["MinValue"]) != "" && Convert.ToString(dslab.Tables[0].Rows[j]["MinValue"]) != "0.000" && Convert.ToString(dslab.Tables[0].Rows[j]["MaxValue"]) == "0.000")
                                                    {
                                                        myespritecell.InnerHtml = Convert.ToString(dslab.Tables[0].Rows[j]["MinValue"]) + " Min.";
                                                    }
                                                    else if (Convert.ToString(dslab.Tables[0].Rows[j]["MinValue"]) != "" && Convert.ToString(dslab.Tables[0].Rows[j]["MaxValue"]) == "")
                                                    {
                                                        myespritecell.InnerHtml = Convert.ToString(dslab.Tables[0].Rows[j]["MinValue"]) + " Min.";
                                                    }
                                                    else if (Convert.ToString(dslab.Tables[0].Rows[j]["MinValue"]) == "0.000" && Convert.ToString(dslab.Tables[0].Rows[j]["MaxValue"]) != "0.000")
                                                    {
                                                        myespritecell.InnerHtml = Convert.ToString(dslab.Tables[0].Rows[j]["MaxValue"]) + " Max.";
                                                    }
                                                    else if (Convert.ToString(dslab.Tables[0].Rows[j]["MinValue"]) == "" && Convert.ToString(dslab.Tables[0].Rows[j]["MaxValue"]) == "")
                                                    {
                                                        myespritecell.InnerHtml = "--";
                                                    }
                                                    else
                                                    {
                                                        myespritecell.InnerHtml = "--";
                                                    }
                                                }
                                                else
                                                {
                                                    myespritecell.InnerHtml = "&nbsp;";
                                                }
                                            }
                                            else
                                            { 
                                                 myespritecell.InnerHtml = "&nbsp;";
                                            }

                                            myespritrow.Controls.Add(myespritecell);
                                            myresulttable.Controls.Add(myespritrow);

                                        }
                                    // A fresh inner table holds this test's remark and tester
                                    // rows. It sits inside testtable, which is then added to the
                                    // outer report table.
                                    mytable2 = new HtmlTable();
                                    mytable2.Width = "100%";
                                    mytable2.Style.Add("border-collapse", "collapse");
                                    mytable2.Width = "100%";
                                    mytable2.Style.Add("cellpadding", "0");
                                    myrow = new HtmlTableRow();
                                    mycell = new HtmlTableCell();
                                    mycell.ColSpan = 3;
                                    mycell.Align = "Center";
                                    mycell.Controls.Add(mytable2);
                                    myrow.Controls.Add(mycell);
                                    testtable.Controls.Add(myrow);
                                    myrow = new HtmlTableRow();
                                    mycell = new HtmlTableCell();
                                    mycell.Attributes.Add("class", "myReportFont");
                                    mycell.Width = "40%";
                                    mycell.InnerHtml = "<b>Remark : </b>";
                                    myrow.Controls.Add(mycell);
                                    mycell = new HtmlTableCell();
                                    mycell.Attributes.Add("class", "myReportFont");
                                    Label myLabel = new Label();
                                    myLabel.Width = 400;
                                    // Label.Text is written out without encoding, hence the
                                    // explicit HtmlEncode. An empty remark leaves the label blank.
                                    if(Remark!="")
                                    myLabel.Text = HttpUtility.HtmlEncode(Remark);
                                    myLabel.CssClass = "myReportFont";
                                    mycell.Controls.Add(myLabel);
                                    myrow.Controls.Add(mycell);
                                    mytable2.Controls.Add(myrow);

                                    myrow = new HtmlTableRow();
                                    mycell = new HtmlTableCell();
                                    mycell.Attributes.Add("class", "myReportFont");
                                    mycell.InnerHtml = "<b>" + "Testing Personnel"+":" + "</b>";
                                    mycell.Align = "center";
                                    myrow.Controls.Add(mycell);                                  
                                    mycell = new HtmlTableCell();
                                    mycell.Attributes.Add("class", "myReportFont");
                                    // Shows the UserNm from the last row that getTesterName reads,
                                    // encoded before it is wrapped in bold tags.
                                    mycell.InnerHtml = "<b>" + HttpUtility.HtmlEncode(getTesterName(TestID, TestTypeID)) + "</b>";
                                    mycell.Align = "left";
                                    myrow.Controls.Add(mycell);
                                    mytable2.Controls.Add(myrow);

                                    myrow = new HtmlTableRow();
                                    mycell = new HtmlTableCell();
                                    mycell.Attributes.Add("class", "myReportFont");
                                    mycell.ColSpan = 2;
                                    mycell.Align = "center";
                                    // Each test type's block gets its own row in the outer table,
                                    // followed by a 25px spacer row.
                                    mycell.Controls.Add(testtable);
                                    myrow.Controls.Add(mycell);
                                    mytable.Controls.Add(myrow);
                                    myrow = new HtmlTableRow();
                                    mycell = new HtmlTableCell();
                                    mycell.Attributes.Add("class", "myReportFont");
                                    mycell.InnerHtml = "<b>" + "" + "</b>";
                                    mycell.Align = "center";
                                    mycell.ColSpan = 2;
                                    mycell.Height = "25px";
                                    myrow.Controls.Add(mycell);
                                    mytable.Controls.Add(myrow); 
                    }
                }     
            }


            // divid receives the outer table only when challan data exists.
            divid.Controls.Add(mytable);
            lblMsg.Visible = false;
        }       
}
    
    /// <summary>
    /// This function is used to Get Challan Details
    /// </summary>
    /// <returns></returns>
    public DataSet getInternalChallanData()
    {
        // Reads the challan row for the current ItemID field, so ItemID must be set before
        // calling. Callers use the first row only: Status, Challanid, Cust_challanNo, Challandate,
        // ItemNm, CustNm, CustAddress, ItemDescription and SpecNm. Parameters the lookup does not
        // use still carry placeholder values so that all 15 positions are filled.
        dbobj.dbManager.Open();
        dbobj.dbManager.CreateParameters(15);
        dbobj.dbManager.AddParameters(0, "@flag", 13);
        dbobj.dbManager.AddParameters(1, "@ItemID", ItemID);
        dbobj.dbManager.AddParameters(2, "@ChallanID", "0");
        dbobj.dbManager.AddParameters(3, "@ItemNm", "");
        dbobj.dbManager.AddParameters(4, "@ItemDescription", "");
        dbobj.dbManager.AddParameters(5, "@Qty", "0");
        dbobj.dbManager.AddParameters(6, "@Returnable", "0");
        dbobj.dbManager.AddParameters(7, "@Specification", "");
        dbobj.dbManager.AddParameters(8, "@Grade", "");
        dbobj.dbManager.AddParameters(9, "@Status", "");
        dbobj.dbManager.AddParameters(10, "@SpecimenID", 0);
        dbobj.dbManager.AddParameters(11, "@RegistrationDate", System.DateTime.Now);
        dbobj.dbManager.AddParameters(12, "@ResultId", 0, ParameterDirection.Output);
        dbobj.dbManager.AddParameters(13, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
        dbobj.dbManager.AddParameters(14, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
        DataSet ds = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbChallanItem");
        dbobj.dbManager.Close();
        dbobj.dbManager.Dispose();
        return ds;
    }

    /// <summary>
    /// This function is used to Get Challan Details
    /// </summary>
    /// <returns></returns>
    public DataSet getCustomerChallanData()
    {
        // Same call as getInternalChallanData except for @flag. Its caller also reads
        // Cust_Challandate and GradeCode.
        dbobj.dbManager.Open();
        dbobj.dbManager.CreateParameters(15);
        dbobj.dbManager.AddParameters(0, "@flag", 22);
        dbobj.dbManager.AddParameters(1, "@ItemID", ItemID);
        dbobj.dbManager.AddParameters(2, "@ChallanID", "0");
        dbobj.dbManager.AddParameters(3, "@ItemNm", "");
        dbobj.dbManager.AddParameters(4, "@ItemDescription", "");
        dbobj.dbManager.AddParameters(5, "@Qty", "0");
        dbobj.dbManager.AddParameters(6, "@Returnable", "0");
        dbobj.dbManager.AddParameters(7, "@Specification", "");
        dbobj.dbManager.AddParameters(8, "@Grade", "");
        dbobj.dbManager.AddParameters(9, "@Status", "");
        dbobj.dbManager.AddParameters(10, "@SpecimenID", 0);
        dbobj.dbManager.AddParameters(11, "@RegistrationDate", System.DateTime.Now);
        dbobj.dbManager.AddParameters(12, "@ResultId", 0, ParameterDirection.Output);
        dbobj.dbManager.AddParameters(13, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
        dbobj.dbManager.AddParameters(14, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
        DataSet ds = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbChallanItem");
        dbobj.dbManager.Close();
        dbobj.dbManager.Dispose();
        return ds;
    }


    /// <summary>
    /// This function is used to get Sample Test Quantity
    /// </summary>
    /// <param name="testtypeid"></param>
    public int getQuantity(int testtypeid)
    {
        // Two lookups. First, sp_tbSampleTest reports the test for the item through output
        // parameters: @ResultId is "1" on success and @OutParaID holds the test id. Second,
        // sp_tbSampleTestType returns the quantity for that test and test type as a scalar.
        // Returns 0 when no test id comes back, and a null scalar also converts to 0.
        int Quantity = 0;
        int TestId = 0;
        dbobj.dbManager.Open();
        dbobj.dbManager.CreateParameters(12);
        dbobj.dbManager.AddParameters(0, "@flag", 3);
        dbobj.dbManager.AddParameters(1, "@TestID", 0);
        dbobj.dbManager.AddParameters(2, "@TestedDate", System.DateTime.Now);
        dbobj.dbManager.AddParameters(3, "@ItemID", Convert.ToInt32(ItemID));
        dbobj.dbManager.AddParameters(4, "@Result", "");
        dbobj.dbManager.AddParameters(5, "@Remark", "");
        dbobj.dbManager.AddParameters(6, "@Assignedto", 0);
        dbobj.dbManager.AddParameters(7, "@AssignedDate", System.DateTime.Now);
        dbobj.dbManager.AddParameters(8, "@Department", "0");
        dbobj.dbManager.AddParameters(9, "@ResultId", 0,ParameterDirection.Output);
        dbobj.dbManager.AddParameters(10, "@OutParaID", "inoutparam",ParameterDirection.Output,150);
        dbobj.dbManager.AddParameters(11, "@OutParaTable", "inoutparam",ParameterDirection.Output,150);
        dbobj.dbManager.ExecuteNonQuery(CommandType.StoredProcedure, "sp_tbSampleTest");
        // Output values are read by position: index 9 is @ResultId and index 10 is @OutParaID, as
        // added above.
        if (Convert.ToString(dbobj.dbManager.Parameters[9].Value.ToString().Trim()) == "1")
        {
            if (Convert.ToString(dbobj.dbManager.Parameters[10].Value.ToString().Trim()) != "")
            {
                TestId = Convert.ToInt32(dbobj.dbManager.Parameters[10].Value.ToString().Trim());
            }
            dbobj.dbManager.Close();
            dbobj.dbManager.Dispose();
        }
        if (TestId != 0)
        {
            dbobj.dbManager.Open();
            dbobj.dbManager.CreateParameters(7);
            dbobj.dbManager.AddParameters(0, "@flag", 3); 
            dbobj.dbManager.AddParameters(1, "@TestID", TestId);
            dbobj.dbManager.AddParameters(2, "@TestTypeID", Convert.ToInt32(testtypeid));
            dbobj.dbManager.AddParameters(3, "@Quantity", 0);
            dbobj.dbManager.AddParameters(4, "@ResultId", 0, ParameterDirection.Output);
            dbobj.dbManager.AddParameters(5, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
            dbobj.dbManager.AddParameters(6, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
            Quantity = Convert.ToInt32(dbobj.dbManager.ExecuteScalar(CommandType.StoredProcedure, "sp_tbSampleTestType"));
        }
        // Closes again whether or not the branch above already closed.
        dbobj.dbManager.Close();
        dbobj.dbManager.Dispose();
        return Quantity;
    }

    /// <summary>
    /// This function is Used to get Test Remarks
    /// </summary>
    /// <param name="testid"></param>
    /// <param name="testtypeid"></param>
    /// <returns></returns>
    public string getTestRemark(int testid, int testtypeid)
    {
        // Keeps the last non-empty Remark among the returned rows, so a later empty Remark does
        // not overwrite an earlier one; returns "" when there is none. "Satisfactory" and "--" are
        // inputs to the procedure; they are not what this method returns when no remark is found.
        string Remark = "";
        dbobj.dbManager.Open();
        dbobj.dbManager.CreateParameters(12);
        dbobj.dbManager.AddParameters(0, "@flag", 7);
        dbobj.dbManager.AddParameters(1, "@TestMethodID", "0");
        dbobj.dbManager.AddParameters(2, "@TestID", Convert.ToInt32(testid));
        dbobj.dbManager.AddParameters(3, "@TestTypeId", Convert.ToInt32(testtypeid));
        dbobj.dbManager.AddParameters(4, "@Remark", "Satisfactory");
        dbobj.dbManager.AddParameters(5, "@UserID", "0");
        dbobj.dbManager.AddParameters(6, "@Observation", "--");
        dbobj.dbManager.AddParameters(7, "@AssignedToRole", "0");
        dbobj.dbManager.AddParameters(8, "@TestTypeStatus", "0");
        dbobj.dbManager.AddParameters(9, "@ResultId", "inoutparam", ParameterDirection.Output, 150);
        dbobj.dbManager.AddParameters(10, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
        dbobj.dbManager.AddParameters(11, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
        dbobj.dbManager.ExecuteReader(CommandType.StoredProcedure, "sp_tbTestMethod");
        while (dbobj.dbManager.DataReader.Read())
        {
            if (Convert.ToString(dbobj.dbManager.DataReader["Remark"].ToString()) != "")
            {
                Remark = Convert.ToString(dbobj.dbManager.DataReader["Remark"].ToString());
            }
        }
        dbobj.dbManager.Close();
        dbobj.dbManager.Dispose();
        return Remark;
    }

    /// <summary>
    /// Builds the customer certificate into divCustom. Header: certificate number, dates, party,
    /// reference challan, sample, specification and grade. Then, per test type: name, method,
    /// results grid and remark. Last, a conformity statement based on all the remarks. Clearing
    /// divCustom first keeps repeated calls in one request from stacking output.
    /// </summary>
    public void BindCustomeReport()
    {
        // Replaced by an array sized to the number of test rows once they are known. It holds one
        // remark per test type for the conformity check.
        string[] Remarks = new string[8];
        bool flg = false;
        divCustom.Controls.Clear();

        DataSet dschallan = getCustomerChallanData();
        string Ref = ""; string reportdate = ""; string ItemNm = ""; string CustNm = ""; string ChallanDate = "";
        string SpecificationNm = ""; 
        string Remark = "";string Grade = ""; 
        string MaterialDes = "";
        try
        {
            if (dschallan.Tables.Count > 0 && dschallan.Tables[0].Rows.Count > 0)
            {
                if (Convert.ToString(dschallan.Tables[0].Rows[0]["Cust_challanNo"]) != "")
                {
                    Ref = HttpUtility.HtmlEncode(Convert.ToString(dschallan.Tables[0].Rows[0]["Cust_challanNo"]));
                }

                if (Convert.ToString(dschallan.Tables[0].Rows[0]["Cust_Challandate"]) != "")
                {
                    ChallanDate = HttpUtility.HtmlEncode(Convert.ToString(dschallan.Tables[0].Rows[0]["Cust_Challandate"]));
                }

                if (Convert.ToString(dschallan.Tables[0].Rows[0]["ItemNm"]) != "")
                {
                    ItemNm = HttpUtility.HtmlEncode(Convert.ToString(dschallan.Tables[0].Rows[0]["ItemNm"]));
                }
                if (Convert.ToString(dschallan.Tables[0].Rows[0]["CustNm"]) != "")
                {
                  
                    // Name and address are encoded separately and joined with markup afterwards,
                    // so the " ," and the line break are not escaped.
                    CustNm = HttpUtility.HtmlEncode(Convert.ToString(dschallan.Tables[0].Rows[0]["CustNm"])) + " ,";


                }
                if (Convert.ToString(dschallan.Tables[0].Rows[0]["CustAddress"]) != "")
                {
                    
                    CustNm = CustNm + "</br> " + HttpUtility.HtmlEncode(Convert.ToString(dschallan.Tables[0].Rows[0]["CustAddress"]));
                }
                if (Convert.ToString(dschallan.Tables[0].Rows[0]["ItemDescription"]) != "")
                {
                    MaterialDes = HttpUtility.HtmlEncode(Convert.ToString(dschallan.Tables[0].Rows[0]["ItemDescription"]));
                }
                else
                {
                    MaterialDes = "--";
                }

                if (Convert.ToString(dschallan.Tables[0].Rows[0]["SpecNm"]) != "")
                {
                    SpecificationNm = HttpUtility.HtmlEncode(Convert.ToString(dschallan.Tables[0].Rows[0]["SpecNm"]));
                }
                else
                {
                    SpecificationNm = "--";
                }

                if (Convert.ToString(dschallan.Tables[0].Rows[0]["GradeCode"]) != "")
                {
                    Grade = HttpUtility.HtmlEncode(Convert.ToString(dschallan.Tables[0].Rows[0]["GradeCode"]));
                }
                else
                {
                    Grade = "--";
                }
                // The certificate date is taken for the "Released" status, whereas the internal
                // report uses "Tested". When it is empty, today's server date is shown.
                reportdate = HttpUtility.HtmlEncode(getReportDate(ItemID, "Released"));
                DataSet dslab = new DataSet();
                HtmlTable mytable = new HtmlTable();
                mytable.Width = "100%";
                mytable.Style.Add("border-collapse", "collapse");
                HtmlTable mytable2 = new HtmlTable();
                
                mytable2.Border = 0;
                mytable2.Width = "100%";
                mytable2.Style.Add("border-collapse", "collapse");

                HtmlTableRow myrow = new HtmlTableRow();
                HtmlTableCell mycell = new HtmlTableCell();
                mytable.CellPadding = 0;
                mytable.CellSpacing = 0;


                HtmlTableRow myrow1 = new HtmlTableRow();
                HtmlTableCell mycell1 = new HtmlTableCell();
                HtmlTableCell mycell2 = new HtmlTableCell();
                myrow1 = new HtmlTableRow();
                mycell1 = new HtmlTableCell();

                mycell1.Align = "Center";
                mycell1.InnerHtml = "&nbsp;";
                mycell1.ColSpan = 4;
                mycell1.Height = "15px";
                myrow1.Controls.Add(mycell1);
                mytable.Controls.Add(myrow1);

                myrow1 = new HtmlTableRow();
                mycell1 = new HtmlTableCell();
                mycell2 = new HtmlTableCell();
                mycell1.Align = "left";
                mycell1.InnerHtml = "<b>Certificate No:</b>";
                mycell1.Attributes.Add("class", "myReportFont");
                mycell2.Attributes.Add("class", "myReportFont");
                myrow1.Controls.Add(mycell1);
                mycell2.Align = "left";
                mycell2.InnerHtml = ItemNm;
                mycell2.Style.Add("font-weight", "bold");
                myrow1.Controls.Add(mycell2);
                mytable.Controls.Add(myrow1);


                mycell1 = new HtmlTableCell();
                mycell2 = new HtmlTableCell();
                mycell1.Align = "left";
                mycell1.Attributes.Add("class", "myReportFont");
                mycell2.Attributes.Add("class", "myReportFont");
                mycell1.InnerHtml = "Date:";
                mycell1.Width = "10%";
                mycell1.Style.Add("font-weight", "bold");
                myrow1.Controls.Add(mycell1);
                mycell2.Align = "left";
                DateTime d = DateTime.Now;
              
                mycell2.Style.Add("font-weight", "bold");
                if (reportdate == "")
                {
                    mycell2.InnerHtml = "</b>" + Convert.ToString(d.ToString("dd-MMM-yyyy")) + "</b>";
                }
                else
                {
                    mycell2.InnerHtml = "</b>" + reportdate + "</b>";
                }

                myrow1.Controls.Add(mycell2);
                mytable.Controls.Add(myrow1);





                myrow1 = new HtmlTableRow();
                mycell1 = new HtmlTableCell();
                mycell2 = new HtmlTableCell();
                mycell1.Align = "left";
                mycell1.InnerHtml = "Party's Name & Add.";
                mycell1.Attributes.Add("class", "myReportFont");
                myrow1.Controls.Add(mycell1);

                mycell2.Align = "left";
                mycell2.VAlign = "middle";
                mycell2.Attributes.Add("class", "myReportFont");
                mycell2.Style.Add("font-weight", "bold");
                mycell2.InnerHtml = "<b>" + CustNm + "</b>";
                mycell2.ColSpan = 3;
                myrow1.Controls.Add(mycell2);
                mytable.Controls.Add(myrow1);



                myrow1 = new HtmlTableRow();
                mycell1 = new HtmlTableCell();
                mycell2 = new HtmlTableCell();
                mycell1.Align = "left";
                mycell1.InnerHtml = "Reference Challan No:";
                mycell1.Attributes.Add("class", "myReportFont");
                myrow1.Controls.Add(mycell1);
                mycell2.Align = "left";
                mycell2.Attributes.Add("class", "myReportFont");
                mycell2.InnerHtml = Ref;
                myrow1.Controls.Add(mycell2);
 
                mycell1 = new HtmlTableCell();
                mycell2 = new HtmlTableCell();
                mycell1.Attributes.Add("class", "myReportFont");
                mycell2.Attributes.Add("class", "myReportFont");
                mycell1.Align = "left";
                mycell1.InnerHtml = "Date :";
                mycell1.Width = "10%";
                myrow1.Controls.Add(mycell1);
                mycell2.Align = "left";
                mycell2.InnerHtml = ChallanDate;
                myrow1.Controls.Add(mycell2);
                mytable.Controls.Add(myrow1);
                ///----ROW-4 ends here

                myrow1 = new HtmlTableRow();
                mycell1 = new HtmlTableCell();
                mycell2 = new HtmlTableCell();
                mycell1.Attributes.Add("class", "myReportFont");
                mycell2.Attributes.Add("class", "myReportFont");
                mycell1.Align = "left";
                mycell1.InnerHtml = "Sample Described as :";
                myrow1.Controls.Add(mycell1);
                mycell2.Align = "left";
                mycell2.InnerHtml = MaterialDes;
                myrow1.Controls.Add(mycell2);
                mytable.Controls.Add(myrow1);

                myrow1 = new HtmlTableRow();
                mycell1 = new HtmlTableCell();
                mycell2 = new HtmlTableCell();
                mycell1.Attributes.Add("class", "myReportFont");
                mycell2.Attributes.Add("class", "myReportFont");
                mycell1.Align = "left";
                mycell1.InnerHtml = "Specification:";
                myrow1.Controls.Add(mycell1);
                mycell2.Align = "left";
                mycell2.InnerHtml = SpecificationNm;
                mycell2.ColSpan = 3;
                mycell2.Align = "left";
                // A missing grade falls back to "--", so the cell reads like "ABC  Gr. --".
                mycell2.InnerHtml = mycell2.InnerHtml + "  Gr. " + Grade;
                mycell2.ColSpan = 3;
                myrow1.Controls.Add(mycell2);
                mytable.Controls.Add(myrow1);


                // mytable joins divCustom now, and the rows for each test type are appended to it
                // in the loop below. Those rows still render, because output is produced only at
                // render time.
                divCustom.Controls.Add(mytable);

                HtmlTable mytable3 = new HtmlTable();
                mytable3.Style.Add("border-collapse", "collapse");
                mytable3.Width = "100%";
                mytable3.CellPadding = 2;
                mytable3.CellSpacing = 2;

                HtmlTableRow mytestrow = new HtmlTableRow();
                HtmlTableCell mytestcell = new HtmlTableCell();

                HtmlTableRow myespritrow = new HtmlTableRow();
                HtmlTableCell myespritecell = new HtmlTableCell();

                dbobj.dbManager.Open();
                dbobj.dbManager.CreateParameters(11);
                dbobj.dbManager.AddParameters(0, "@flag", 12);
                dbobj.dbManager.AddParameters(1, "@TestID", "0");
                dbobj.dbManager.AddParameters(2, "@ItemID", Convert.ToInt32(ItemID));
                dbobj.dbManager.AddParameters(3, "@ParaID", "0");
                dbobj.dbManager.AddParameters(4, "@TestTypeID", "0");
                dbobj.dbManager.AddParameters(5, "@SampleIterationNo", "0");
                dbobj.dbManager.AddParameters(6, "@Result", "");
                dbobj.dbManager.AddParameters(7, "@Remark", "");
                dbobj.dbManager.AddParameters(8, "@ResultId", 0, ParameterDirection.Output);
                dbobj.dbManager.AddParameters(9, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
                dbobj.dbManager.AddParameters(10, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
                // One row per test type for the item; the loop below renders each one, and the
                // remarks array is sized to this count.
                DataSet ds = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbSampleTestDetails");
                dbobj.dbManager.Close();
                dbobj.dbManager.Dispose();
                HtmlTable myresulttable = new HtmlTable();

                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    int TestID = 0; int TestTypeID = 0;
                    Remarks = new string[ds.Tables[0].Rows.Count];
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        
                       
                         mytable2 = new HtmlTable();

                        mytable2.Width = "100%";
                        mytable2.Border = 1;
                        mytable2.CellPadding = 0;
                        mytable2.CellSpacing = 0;

                        mytable2.Style.Add("border-collapse", "collapse");
                        myrow = new HtmlTableRow();
                        mycell = new HtmlTableCell();

                        mycell.ColSpan = 4;
                        myrow1 = new HtmlTableRow();
                        mycell1 = new HtmlTableCell();

                        // Only the bottom edge of this bordered table is styled, so it prints as a
                        // black rule between test blocks.
                        mytable2.Style.Add("border-right-style", "none");
                        mytable2.Style.Add("border-left-style", "none");
                        mytable2.Style.Add("border-top-style", "none");
                        mytable2.Style.Add("border-bottom-color", "black");

                        myrow1.Controls.Add(mycell1);
                        mytable2.Controls.Add(myrow1);
                        mycell.Controls.Add(mytable2);
                        myrow.Controls.Add(mycell);
                        mytable.Controls.Add(myrow);
                        //---ROW-2--ENDS HERE------
                        string strTestMethod = "";

                        if (Convert.ToString(ds.Tables[0].Rows[i]["TestID"]) != "")
                        {
                            TestID = Convert.ToInt32(ds.Tables[0].Rows[i]["TestID"]);
                        }

                        if (Convert.ToString(ds.Tables[0].Rows[i]["TestTypeID"]) != "")
                        {
                            TestTypeID = Convert.ToInt32(ds.Tables[0].Rows[i]["TestTypeID"]);
                        }

                        Remark = getTestRemark(TestID, TestTypeID);

                        // Kept per test type for the conformity statement after the loop.
                        Remarks[i] = Remark;

                        // Sets the number of iteration columns and -NA- cells for this test type;
                        // 0 gives neither.
                        int quantity = getQuantity(TestTypeID);

                            mytestrow = new HtmlTableRow();
                            mytestcell = new HtmlTableCell();
                            myresulttable = new HtmlTable();
                            myresulttable.Style.Add("border-collapse", "collapse");   
                            myresulttable.Width = "100%";
                            mytestcell.InnerHtml = "<b>Lab Ref : -> </b>";
                            mytestcell.Attributes.Add("class", "myReportFont");
                            mytestcell.Width = "20%";
                            mytestrow.Style.Add("background-color", "#B87333");
                            mytestrow.Controls.Add(mytestcell);
                            mytestcell = new HtmlTableCell();
                            mytestcell.Attributes.Add("class", "myReportFont");
                            mytestcell.Align = "center";
                            mytestcell.Width = "10%";
                            mytestcell.InnerHtml = "<b>&nbsp;</b>";
                            mytestrow.Controls.Add(mytestcell);
                            myresulttable.Controls.Add(mytestrow);

                            for (int j = 1; j <= quantity; j++)
                            {
                                mytestcell = new HtmlTableCell();
                                mytestcell.Attributes.Add("class", "myReportFont");
                                mytestcell.Align = "right";
                                mytestcell.Width = "15%";
                                mytestcell.InnerHtml = "<b>" + ItemNm + "-" + j.ToString() + "</b>";
                                mytestrow.Controls.Add(mytestcell);
                            }
                            // Same rule as the internal report: R/V heading only when a numeric
                            // parameter exists, otherwise a blank cell that keeps the columns
                            // aligned.
                            if (getAtleastOneNumericParaDataType(TestTypeID) != 0)
                            {
                                mytestcell = new HtmlTableCell();
                                mytestcell.Attributes.Add("class", "myReportFont");
                                mytestcell.Align = "center";
                                mytestcell.Width = "20%";
                                mytestcell.InnerHtml = "<b>R/V</b>";
                                mytestrow.Controls.Add(mytestcell);
                            }
                            else
                            {
                                mytestcell = new HtmlTableCell();
                                mytestcell.Attributes.Add("class", "myReportFont");
                                mytestcell.Align = "center";
                                mytestcell.Width = "20%";
                                mytestcell.InnerHtml = "<b>&nbsp;</b>";
                                mytestrow.Controls.Add(mytestcell);

                            }

                            myresulttable.Controls.Add(mytestrow);

                            mytestrow = new HtmlTableRow();
                            mytestcell = new HtmlTableCell();
                            mytestcell.ColSpan = 4;
                            mytestcell.Width = "100%";
                            mytestcell.Align = "left";
                            myespritrow = new HtmlTableRow();
                            myespritecell = new HtmlTableCell();
                            myespritecell.Align = "left";
                            myespritecell.Style.Add("font-weight", "bold");
                            myespritecell.ColSpan = 4;
                            myespritecell.Attributes.Add("class", "myReportFont");
                            // Encoded with no "--" fallback, so an empty name gives an empty row.
                            myespritecell.InnerHtml = HttpUtility.HtmlEncode(Convert.ToString(ds.Tables[0].Rows[i]["TestTypeNm"]));
                            myespritrow.Controls.Add(myespritecell);
                            mytable.Controls.Add(myespritrow);
                                    

                            myespritrow = new HtmlTableRow();
                            myespritecell = new HtmlTableCell();
                            myespritecell.Align = "left";
                            myespritecell.InnerHtml = "Test Method";
                            myespritecell.Attributes.Add("class", "myReportFont");
                            myespritrow.Controls.Add(myespritecell);

                            myespritecell = new HtmlTableCell();
                            myespritecell.Align = "left";
                            myespritecell.ColSpan = 3;
                            myespritecell.Attributes.Add("class", "myReportFont");
                            if (TestID != 0 && TestTypeID != 0)
                                {
                                // Encoded once here and assigned as InnerHtml below. The method
                                // text is reset for each test type and filled only when both ids
                                // are nonzero.
                                strTestMethod = HttpUtility.HtmlEncode(getTestMethod(TestID, TestTypeID));
                                }
                           myespritecell.InnerHtml = strTestMethod;
                           myespritrow.Controls.Add(myespritecell);
                            mytable.Controls.Add(myespritrow);

                            dbobj.dbManager.Open();
                            dbobj.dbManager.CreateParameters(12);
                            dbobj.dbManager.AddParameters(0, "@flag", 10);
                            dbobj.dbManager.AddParameters(1, "@ParaID", ItemID);
                            dbobj.dbManager.AddParameters(2, "@ParaNm", "temp");
                            dbobj.dbManager.AddParameters(3, "@ParaNomenclature", "temp");
                            dbobj.dbManager.AddParameters(4, "@ParaDescription", "temp");
                            dbobj.dbManager.AddParameters(5, "@TestTypeID", TestTypeID);
                            dbobj.dbManager.AddParameters(6, "@Unit", "");
                            dbobj.dbManager.AddParameters(7, "@ParaDataType", "");
                            dbobj.dbManager.AddParameters(8, "@SetAsDefault", "0");
                            dbobj.dbManager.AddParameters(9, "@ResultId", "inoutparam", ParameterDirection.Output, 150);
                            dbobj.dbManager.AddParameters(10, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
                            dbobj.dbManager.AddParameters(11, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
                            dslab = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbTestParaMaster");
                            dbobj.dbManager.Close();
                            dbobj.dbManager.Dispose();
                            for (int j = 0; j < dslab.Tables[0].Rows.Count; j++)
                            {
                                myespritrow = new HtmlTableRow();
                                myespritecell = new HtmlTableCell();
                                myespritecell.Attributes.Add("class", "myReportFont");
                                myespritecell.Align = "left";
                                myespritecell.InnerHtml = HttpUtility.HtmlEncode(Convert.ToString(dslab.Tables[0].Rows[j]["ParaNm"]));
                                myespritrow.Controls.Add(myespritecell);

                                myespritecell = new HtmlTableCell();
                                myespritecell.Attributes.Add("class", "myReportFont");
                                myespritecell.Align = "right";
                                if (Convert.ToString(dslab.Tables[0].Rows[j]["UnitNm"]) != "")
                                {
                                    myespritecell.InnerHtml = HttpUtility.HtmlEncode(Convert.ToString(dslab.Tables[0].Rows[j]["UnitNm"]));
                                }
                                else
                                {
                                    // Unlike the internal report, a missing unit shows "--".
                                    myespritecell.InnerHtml = "--";
                                }
                                myespritrow.Controls.Add(myespritecell);
                                dbobj.dbManager.Open();
                                dbobj.dbManager.CreateParameters(11);
                                dbobj.dbManager.AddParameters(0, "@flag", 11);
                                dbobj.dbManager.AddParameters(1, "@TestID", "0");
                                dbobj.dbManager.AddParameters(2, "@ItemID", Convert.ToInt32(ItemID));
                                dbobj.dbManager.AddParameters(3, "@ParaID", Convert.ToInt32(dslab.Tables[0].Rows[j]["ParaID"]));
                                dbobj.dbManager.AddParameters(4, "@TestTypeID", TestTypeID);
                                dbobj.dbManager.AddParameters(5, "@SampleIterationNo", "0");
                                dbobj.dbManager.AddParameters(6, "@Result", "");
                                dbobj.dbManager.AddParameters(7, "@Remark", "");
                                dbobj.dbManager.AddParameters(8, "@ResultId", 0, ParameterDirection.Output);
                                dbobj.dbManager.AddParameters(9, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
                                dbobj.dbManager.AddParameters(10, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
                                DataSet ds1 = dbobj.dbManager.ExecuteDataSet(CommandType.StoredProcedure, "sp_tbSampleTestDetails");
                                dbobj.dbManager.Close();
                                dbobj.dbManager.Dispose();
                                if (ds1.Tables.Count > 0)
                                {
                                    if (ds1.Tables[0].Rows.Count > 0)
                                    {
                                        for (int k = 0; k < ds1.Tables[0].Rows.Count; k++)
                                        {
                                            if (Convert.ToInt32(dslab.Tables[0].Rows[j]["ParaID"]) == Convert.ToInt32(ds1.Tables[0].Rows[k]["ParaID"]))
                                            {
                                                myespritecell = new HtmlTableCell();
                                                myespritecell.Align = "right";
                                                myespritecell.Attributes.Add("class", "myReportFont");
                                                if (Convert.ToString(ds1.Tables[0].Rows[k]["ParaDataType"]) != "")
                                                {
                                                    if (Convert.ToString(ds1.Tables[0].Rows[k]["ParaDataType"]) == "1")
                                                    {
                                                        if (Convert.ToString(ds1.Tables[0].Rows[k]["Result"]) != "")
                                                        {
                                                            // Same decimal conversion as the internal report:
                                                            // the scale is kept, the current culture applies to
                                                            // text values, and non-numeric text throws
                                                            // FormatException.
                                                            myespritecell.InnerHtml = Convert.ToDecimal(ds1.Tables[0].Rows[k]["Result"]).ToString();
                                                        }
                                                        else
                                                        {
                                                            myespritecell.InnerHtml = "-NA-";
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (Convert.ToString(ds1.Tables[0].Rows[k]["Result"]) != "")
                                                        {
                                                            myespritecell.InnerHtml = HttpUtility.HtmlEncode(Convert.ToString(ds1.Tables[0].Rows[k]["Result"]).ToString());
                                                        }
                                                        else
                                                        {
                                                            myespritecell.InnerHtml = "-NA-";
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    if (Convert.ToString(ds1.Tables[0].Rows[k]["Result"]) != "")
                                                    {
                                                        myespritecell.InnerHtml = HttpUtility.HtmlEncode(Convert.ToString(ds1.Tables[0].Rows[k]["Result"]).ToString());
                                                    }
                                                    else
                                                    {
                                                        myespritecell.InnerHtml = "-NA-";
                                                    }
                                                }
                                                myespritrow.Controls.Add(myespritecell);
                                            }
                                            myresulttable.Controls.Add(myespritrow);
                                            mytestcell.Controls.Add(myresulttable);
                                            mytestrow.Controls.Add(mytestcell);
                                            mytestcell.Attributes.Add("class", "myReportFont");
                                            mytable.Controls.Add(mytestrow);
                                        }
                                    }
                                    else
                                    {
                                        // With no results, one centred -NA- per iteration keeps
                                        // the row as wide as the header.
                                        for (int l = 0; l < quantity; l++)
                                        {
                                            myespritecell = new HtmlTableCell();
                                            myespritecell.Attributes.Add("class", "myReportFont");
                                            myespritecell.Align = "center";
                                            myespritecell.InnerHtml = "-NA-";
                                            myespritrow.Controls.Add(myespritecell);
                                        }
                                    }
                                }
                                myespritecell = new HtmlTableCell();
                                myespritecell.Attributes.Add("class", "myReportFont");
                                myespritecell.Align = "center";
                                // Numeric parameters (type "1") get limit text; other types and
                                // rows with no type get a non-breaking space.
                                if (Convert.ToString(dslab.Tables[0].Rows[j]["ParaDataType"]) != "")
                                {
                                    if (Convert.ToString(dslab.Tables[0].Rows[j]["ParaDataType"]) == "1")
                                    {

                                        // Same limit rules as the internal report. Zero is matched
                                        // only as the text "0.000", and a Max-only limit shows
                                        // only when Min is exactly "0.000". For example, Min
                                        // "0.000" with Max "5.000" gives "5.000 Max.", but an
                                        // empty Min with Max "5.000" gives "--".
                                        if (Convert.ToString(dslab.Tables[0].Rows[j]["MinValue"]) != "" && Convert.ToString(dslab.Tables[0].Rows[j]["MinValue"]) != "0.000" && Convert.ToString(dslab.Tables[0].Rows[j]["MaxValue"]) != "" && Convert.ToString(dslab.Tables[0].Rows[j]["MaxValue"]) != "0.000")
                                        {

                                            myespritecell.InnerHtml = Convert.ToString(dslab.Tables[0].Rows[j]["MinValue"]) + "   To   " + Convert.ToString(dslab.Tables[0].Rows[j]["MaxValue"]);

                                        }
                                        else if (Convert.ToString(dslab.Tables[0].Rows[j]["MinValue"]) != "" && Convert.ToString(dslab.Tables[0].Rows[j]["MinValue"]) != "0.000" && Convert.ToString(dslab.Tables[0].Rows[j]["MaxValue"]) == "0.000")
                                        {
                                            myespritecell.InnerHtml = Convert.ToString(dslab.Tables[0].Rows[j]["MinValue"]) + " Min.";
                                        }

                                        else if (Convert.ToString(dslab.Tables[0].Rows[j]["MinValue"]) != "" && Convert.ToString(dslab.Tables[0].Rows[j]["MaxValue"]) == "")
                                        {
                                            myespritecell.InnerHtml = Convert.ToString(dslab.Tables[0].Rows[j]["MinValue"]) + " Min.";
                                        }
                                        else if (Convert.ToString(dslab.Tables[0].Rows[j]["MinValue"]) == "0.000" && Convert.ToString(dslab.Tables[0].Rows[j]["MaxValue"]) != "0.000")
                                        {
                                            myespritecell.InnerHtml = Convert.ToString(dslab.Tables[0].Rows[j]["MaxValue"]) + " Max.";
                                        }
                                        else if (Convert.ToString(dslab.Tables[0].Rows[j]["MinValue"]) == "" && Convert.ToString(dslab.Tables[0].Rows[j]["MaxValue"]) == "")
                                        {
                                            myespritecell.InnerHtml = "--";
                                        }
                                        else
                                        {
                                            myespritecell.InnerHtml = "--";
                                        }
                                    }
                                    else
                                    {
                                        myespritecell.InnerHtml = "&nbsp;";
                                    }
                                }
                                else
                                {
                                    myespritecell.InnerHtml = "&nbsp;";
                                }
                                myespritrow.Controls.Add(myespritecell);
                                myresulttable.Controls.Add(myespritrow);
                                mytestcell.Controls.Add(myresulttable);
                                mytestrow.Controls.Add(mytestcell);

                            }

                        // The results row for this test type follows its name and method rows.
                        mytable.Controls.Add(mytestrow);

                            myrow1 = new HtmlTableRow();
                            mycell1 = new HtmlTableCell();
                            mycell2 = new HtmlTableCell();
                            mycell1.Attributes.Add("class", "myReportFont");
                            mycell2.Attributes.Add("class", "myReportFont");
                            mycell1.Align = "left";
                            mycell1.InnerHtml = "Remark:";
                            myrow1.Controls.Add(mycell1);
                            mycell2.Align = "left";
                            // Per-test remark, encoded because it is assigned as InnerHtml.
                            mycell2.InnerHtml = HttpUtility.HtmlEncode(Remark);
                            mycell2.ColSpan = 3;
                            myrow1.Controls.Add(mycell2);
                            mytable.Controls.Add(myrow1);
                        }
                }
                    //---FOR LOOP ENDS HERE
                    int j1 = 0;
                    // Only a remark exactly equal to "Unsatisfactory" (case-sensitive) switches
                    // the statement to non-conformity. Any other value, including an empty one,
                    // counts as conforming. With no test rows the loop body never runs and flg
                    // stays false.
                    while(j1 < ds.Tables[0].Rows.Count)
                    {
                        if(Remarks[j1] == "Unsatisfactory")
                        {
                            flg = true;
                            break;
                        }
                        j1++;
                    }                    
                    mytable2 = new HtmlTable();
                    mytable2.Width = "100%";
                    myrow = new HtmlTableRow();
                    mycell = new HtmlTableCell();
                    mycell.ColSpan = 4;
                    myrow1 = new HtmlTableRow();
                    mycell1 = new HtmlTableCell();
                    myrow1.Controls.Add(mycell1);
                    mytable2.Controls.Add(myrow1);
                    mycell.Controls.Add(mytable2);
                    myrow.Controls.Add(mycell);
                    // mytable3 collects the separator, the conformity remark table and the
                    // signature line, and joins divCustom after the red-backed wrapper.
                    mytable3.Controls.Add(myrow);
                    
                    myrow = new HtmlTableRow();
                    mycell = new HtmlTableCell();
                    mycell.Attributes.Add("class", "myReportFont");
                    mycell.InnerHtml = "<b>" + "" + "</b>";
                    mycell.Align = "center";
                    mycell.ColSpan = 4;
                    myrow1 = new HtmlTableRow();
                    mycell1 = new HtmlTableCell();
                    myrow1.Controls.Add(mycell1);
                    mytable2.Controls.Add(myrow1);
                    mycell.Controls.Add(mytable2);
                    
                    myrow.Controls.Add(mycell);
                    mytable.Controls.Add(myrow);

                    mytable2 = new HtmlTable();
                    mytable2.Width = "100%";
                    mytable2.Border = 1;
                    mytable2.CellPadding = 0;
                    mytable2.CellSpacing = 0;

                    mytable2.Style.Add("border-right-style", "none");
                    mytable2.Style.Add("border-left-style", "none");
                    mytable2.Style.Add("border-top-style", "none");
                    mytable2.Style.Add("border-bottom-color", "black");

                    myrow = new HtmlTableRow();
                    mycell = new HtmlTableCell();
                    mycell.ColSpan = 5;
                    mycell.Width = "100%";
                    mycell.VAlign = "top"; 
                    mycell.Controls.Add(mytable2);
                    myrow.Controls.Add(mycell);
                    mytable3.Controls.Add(myrow);

                    myrow = new HtmlTableRow();
                    mycell = new HtmlTableCell();
                    mycell2 = new HtmlTableCell();
                    mycell.Attributes.Add("class", "myReportFont");
                    mycell2.Attributes.Add("class", "myReportFont");
                    mycell.Align = "left";
                    mycell.Width = "10%";
                    mycell.InnerHtml = "<b>Remark :</b>";
                    mycell.Style.Add("border-right-style", "none");
                    mycell.Style.Add("border-left-style", "none");
                    mycell.Style.Add("border-top-color", "black");
                    mycell.Style.Add("border-bottom-color", "black");
                    myrow.Controls.Add(mycell);
                    mytable2.Controls.Add(myrow);
                    myrow.Controls.Add(mycell);
                    mycell2.Align = "left";
                    mycell2.Width = "90%";
                    // SpecificationNm and Grade are already encoded and fall back to "--", so a
                    // missing grade reads as "...  Gr.  -- with respect to test carried out.".
                    if(flg==true)
                    mycell2.InnerHtml = "The material doesnot conforms to " + SpecificationNm + "  Gr.  " + Grade + " with respect to test carried out. ";
                    else
                    mycell2.InnerHtml = "The material conforms to " + SpecificationNm + "  Gr.  " + Grade + " with respect to test carried out. ";
                    mycell2.Style.Add("border-right-style", "none");
                    mycell2.Style.Add("border-left-style", "none");
                    mycell2.Style.Add("border-top-color", "black");
                    mycell2.Style.Add("border-bottom-color", "black");
                    mycell2.ColSpan = 3;
                    myrow.Controls.Add(mycell2);
                    mytable2.Controls.Add(myrow);


                    // Signature line; the right cell spans the remaining three columns.
                    myrow = new HtmlTableRow();
                    mycell = new HtmlTableCell();
                    mycell2 = new HtmlTableCell();
                    mycell.Attributes.Add("class", "myReportFont");
                    mycell2.Attributes.Add("class", "myReportFont");
                    mycell.Align = "left";
                    mycell.Style.Add("font-weight", "bold");
                    mycell.InnerHtml = "For QUAVIBEX TECHNOLOGISTS:";
                    myrow.Controls.Add(mycell);
                    mycell2.Align = "right";
                    mycell2.InnerHtml = "Checked By :";
                    mycell2.ColSpan = 3;
                    myrow.Controls.Add(mycell2);
                    mytable3.Controls.Add(myrow);

                    HtmlTable mytable4 = new HtmlTable();
                    mytable4.Width = "100%";
                    mytable4.Border = 1;
                    mytable4.CellPadding = 0;
                    mytable4.CellSpacing = 0;
                    mytable4.BgColor = "red";
                    mytable4.Style.Add("border-right-style", "none");
                    mytable4.Style.Add("border-left-style", "none");
                    mytable4.Style.Add("border-top-style", "none");
                    mytable4.Style.Add("border-bottom-color", "black");

                    mytable2 = new HtmlTable();
                    myrow1 = new HtmlTableRow();
                    mycell1 = new HtmlTableCell();                
                    mycell1.Controls.Add(mytable4);
                    myrow1.Controls.Add(mycell1);
                    mytable2.Controls.Add(myrow1);

                    // Order in divCustom: header and test blocks (mytable), then this wrapper
                    // around the red-backed table, then the remark and signature table (mytable3),
                    // and last the page-break table.
                    divCustom.Controls.Add(mytable2);
                    divCustom.Controls.Add(mytable3);

                    // page-break-before: always on this last cell makes anything printed after the
                    // certificate start on a new page.
                    mytable2 = new HtmlTable();
                    myrow1 = new HtmlTableRow();
                    mycell1 = new HtmlTableCell();
                    mycell1.Style.Add("page-break-before", "always");
                    myrow1.Controls.Add(mycell1);
                    mytable2.Controls.Add(myrow1);
                    divCustom.Controls.Add(mytable2);
            }
        }
        catch (Exception)
        {
            // Releases the shared dbManager before rethrowing. throw; keeps the original stack
            // trace.
            dbobj.dbManager.Close();
            dbobj.dbManager.Dispose();
            throw;
        }

    }


    /// <summary>
    /// This function is used to get AtleastOneNumericParaDataType
    /// </summary>
    /// <param name="testtypeid"></param>
    /// <returns></returns>
    public int getAtleastOneNumericParaDataType(int testtypeid)
    {
        // Nonzero means the test type has at least one numeric parameter. The grids use it only to
        // choose between the R/V heading and a blank heading. A null scalar converts to 0.
        int res = 0;
        dbobj.dbManager.Open();
        dbobj.dbManager.CreateParameters(12);
        dbobj.dbManager.AddParameters(0, "@flag", 11);
        dbobj.dbManager.AddParameters(1, "@ParaID", "0");
        dbobj.dbManager.AddParameters(2, "@ParaNm", "temp");
        dbobj.dbManager.AddParameters(3, "@ParaNomenclature", "temp");
        dbobj.dbManager.AddParameters(4, "@ParaDescription", "temp");
        dbobj.dbManager.AddParameters(5, "@TestTypeID", testtypeid);
        dbobj.dbManager.AddParameters(6, "@Unit", "");
        dbobj.dbManager.AddParameters(7, "@ParaDataType", "");
        dbobj.dbManager.AddParameters(8, "@SetAsDefault", "0");
        dbobj.dbManager.AddParameters(9, "@ResultId", "inoutparam", ParameterDirection.Output, 150);
        dbobj.dbManager.AddParameters(10, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
        dbobj.dbManager.AddParameters(11, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
        res = Convert.ToInt32(dbobj.dbManager.ExecuteScalar(CommandType.StoredProcedure, "sp_tbTestParaMaster"));
        dbobj.dbManager.Close();
        dbobj.dbManager.Dispose();
        return res;
    }

    /// <summary>
    /// This function is used to get Test Method for  particular Test Type 
    /// </summary>
    /// <param name="testid"></param>
    /// <param name="testtypeid"></param>
    /// <returns></returns>
    public string getTestMethod(int testid, int testtypeid)
    {
        // Returns TestMethodNm from the last row read, even if that value is empty; returns ""
        // when no row comes back.
        string TestMethodNM = "";
        dbobj.dbManager.Open();
        dbobj.dbManager.CreateParameters(12);
        dbobj.dbManager.AddParameters(0, "@flag", 3);
        dbobj.dbManager.AddParameters(1, "@TestMethodID", "0");
        dbobj.dbManager.AddParameters(2, "@TestID", Convert.ToInt32(testid));
        dbobj.dbManager.AddParameters(3, "@TestTypeId", Convert.ToInt32(testtypeid));
        dbobj.dbManager.AddParameters(4, "@Remark", "Satisfactory");
        dbobj.dbManager.AddParameters(5, "@UserID", "0");
        dbobj.dbManager.AddParameters(6, "@Observation", "--");
        dbobj.dbManager.AddParameters(7, "@AssignedToRole", "0");
        dbobj.dbManager.AddParameters(8, "@TestTypeStatus", "0");
        dbobj.dbManager.AddParameters(9, "@ResultId", "inoutparam", ParameterDirection.Output, 150);
        dbobj.dbManager.AddParameters(10, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
        dbobj.dbManager.AddParameters(11, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
        dbobj.dbManager.ExecuteReader(CommandType.StoredProcedure, "sp_tbTestMethod");
        while (dbobj.dbManager.DataReader.Read())
        {
            TestMethodNM = Convert.ToString(dbobj.dbManager.DataReader["TestMethodNm"].ToString());
        }
        dbobj.dbManager.Close();
        dbobj.dbManager.Dispose();
        return TestMethodNM;
    }


    /// <summary>
    /// This function is used to get the name of  the Tester 
    /// </summary>
    /// <param name="testid"></param>
    /// <param name="testtypeid"></param>
    /// <returns></returns>
    public string getTesterName(int testid, int testtypeid)
    {
        // Same procedure and flag as getTestRemark, but this keeps the UserNm of the last row,
        // empty or not.
        string userNm = "";
        dbobj.dbManager.Open();
        dbobj.dbManager.CreateParameters(12);
        dbobj.dbManager.AddParameters(0, "@flag", 7);
        dbobj.dbManager.AddParameters(1, "@TestMethodID", "0");
        dbobj.dbManager.AddParameters(2, "@TestID", Convert.ToInt32(testid));
        dbobj.dbManager.AddParameters(3, "@TestTypeId", Convert.ToInt32(testtypeid));
        dbobj.dbManager.AddParameters(4, "@Remark", "Satisfactory");
        dbobj.dbManager.AddParameters(5, "@UserID", "0");
        dbobj.dbManager.AddParameters(6, "@Observation", "--");
        dbobj.dbManager.AddParameters(7, "@AssignedToRole", "0");
        dbobj.dbManager.AddParameters(8, "@TestTypeStatus", "0");
        dbobj.dbManager.AddParameters(9, "@ResultId", "inoutparam", ParameterDirection.Output, 150);
        dbobj.dbManager.AddParameters(10, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
        dbobj.dbManager.AddParameters(11, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
        dbobj.dbManager.ExecuteReader(CommandType.StoredProcedure, "sp_tbTestMethod");
        while (dbobj.dbManager.DataReader.Read())
        {
            userNm = Convert.ToString(dbobj.dbManager.DataReader["UserNm"].ToString());
        }
        dbobj.dbManager.Close();
        dbobj.dbManager.Dispose();
        return userNm;
    }
    /// <summary>
    /// Page_Load has already rebuilt the report from the posted radio state before this handler
    /// runs. Building again here replaces that output, because the builder clears its container
    /// first.
    /// </summary>
    protected void rdbtninternalReport_CheckedChanged(object sender, EventArgs e)
    {
        if (Convert.ToString(Session["UserRole"]) == "Reviewing Officer" || Convert.ToString(Session["UserRole"]) == "Office Staff" || Convert.ToString(Session["UserRole"]) == "Testing Personnel")
        {
            BindReport();
        }
        btnPrint.Style.Add("display", "");
    }
    /// <summary>
    /// Same pattern as the internal-report handler: Page_Load has already built once, and
    /// BindCustomeReport clears divCustom before building again.
    /// </summary>
    protected void rdbtnCustomReport_CheckedChanged(object sender, EventArgs e)
    {
        if (Convert.ToString(Session["UserRole"]) == "Reviewing Officer" || Convert.ToString(Session["UserRole"]) == "Office Staff" || Convert.ToString(Session["UserRole"]) == "Testing Personnel")
        {
            BindCustomeReport();
        }
        btnPrint.Style.Add("display", "");
    }
    protected void btnPrint_Click(object sender, EventArgs e)
    {
        // Only Office Staff changes any state when printing. For every other role this handler
        // does nothing, and the button keeps whatever onclick the page already gave it.
        if (Convert.ToString(Session["UserRole"]) == "Office Staff")
        {
            string sStatus = "";
            // challanid comes from the internal challan row. It stays 0 when that row or its
            // Challanid is empty, and a 0 blocks the status update below.
            DataSet dschallan = getInternalChallanData();
            if (dschallan.Tables[0].Rows.Count > 0 && Convert.ToString(dschallan.Tables[0].Rows[0]["Challanid"]) != "")
            {
                challanid = Convert.ToInt32(dschallan.Tables[0].Rows[0]["Challanid"]);
            }

            if (ItemID != 0)
            {
                // This call sends Status "Assigned". The text returned in @OutParaTable (index 14)
                // is taken as the item's status and compared with "Released" below.
                dbobj.dbManager.Open();
                dbobj.dbManager.CreateParameters(15);
                dbobj.dbManager.AddParameters(0, "@flag", 9);
                dbobj.dbManager.AddParameters(1, "@ItemID", Convert.ToInt32(ItemID));
                dbobj.dbManager.AddParameters(2, "@ChallanID", "0");
                dbobj.dbManager.AddParameters(3, "@ItemNm", "");
                dbobj.dbManager.AddParameters(4, "@ItemDescription", "");
                dbobj.dbManager.AddParameters(5, "@Qty", "0");
                dbobj.dbManager.AddParameters(6, "@Returnable", "0");
                dbobj.dbManager.AddParameters(7, "@Specification", "0");
                dbobj.dbManager.AddParameters(8, "@Grade", "");
                dbobj.dbManager.AddParameters(9, "@Status", "Assigned");
                dbobj.dbManager.AddParameters(10, "@SpecimenID", "0");
                dbobj.dbManager.AddParameters(11, "@RegistrationDate", System.DateTime.Now);
                dbobj.dbManager.AddParameters(12, "@ResultId", 0, ParameterDirection.Output);
                dbobj.dbManager.AddParameters(13, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
                dbobj.dbManager.AddParameters(14, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
                dbobj.dbManager.ExecuteNonQuery(CommandType.StoredProcedure, "sp_tbChallanItem");
                if(Convert.ToString(dbobj.dbManager.Parameters[14].Value.ToString().Trim())!="")
                {
                    sStatus = Convert.ToString(dbobj.dbManager.Parameters[14].Value.ToString().Trim());
                }
                dbobj.dbManager.Close();
                dbobj.dbManager.Dispose();
            }
            // Only an item whose returned status is "Released" moves to "ReleasedAndPrinted". Any
            // other status only wires up client-side printing.
            if (sStatus == "Released" && ItemID != 0 && challanid != 0)
            {

                dbobj.dbManager.Open();
                dbobj.dbManager.CreateParameters(15);
                dbobj.dbManager.AddParameters(0, "@flag", 8);
                dbobj.dbManager.AddParameters(1, "@ItemID", Convert.ToInt32(ItemID));
                dbobj.dbManager.AddParameters(2, "@ChallanID", Convert.ToInt32(challanid));
                dbobj.dbManager.AddParameters(3, "@ItemNm", "");
                dbobj.dbManager.AddParameters(4, "@ItemDescription", "");
                dbobj.dbManager.AddParameters(5, "@Qty", "0");
                dbobj.dbManager.AddParameters(6, "@Returnable", "0");
                dbobj.dbManager.AddParameters(7, "@Specification", "0");
                dbobj.dbManager.AddParameters(8, "@Grade", "");
                dbobj.dbManager.AddParameters(9, "@Status", "ReleasedAndPrinted");
                dbobj.dbManager.AddParameters(10, "@SpecimenID", "0");
                dbobj.dbManager.AddParameters(11, "@RegistrationDate", System.DateTime.Now);
                dbobj.dbManager.AddParameters(12, "@ResultId", 0, ParameterDirection.Output);
                dbobj.dbManager.AddParameters(13, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
                dbobj.dbManager.AddParameters(14, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
                dbobj.dbManager.ExecuteNonQuery(CommandType.StoredProcedure, "sp_tbChallanItem");
                // @ResultId (index 12) equal to "1" marks the update as applied. Index 14 then
                // holds the text stored in sItemRef for the audit entry.
                if (Convert.ToString(dbobj.dbManager.Parameters[12].Value.ToString().Trim()) == "1")
                {
                    string sItemRef = "";
                    if (Convert.ToString(dbobj.dbManager.Parameters[14].Value.ToString().Trim()) != "")
                    {
                        sItemRef = Convert.ToString(dbobj.dbManager.Parameters[14].Value.ToString().Trim());
                    }
                    // Closed before GetDataSet and the loop below. GetDataSet uses its own
                    // connection, and each loop pass reopens dbManager.
                    dbobj.dbManager.Close();
                    dbobj.dbManager.Dispose();

                    // Every test and test type recorded for the item, joined through tbSampleTest,
                    // is set to ReleasedAndPrinted as well. An item with no tests updates nothing
                    // but still gets the audit entry.
                    string sql = "select tbm.TestId,tbm.TestTypeID from tbTestMethod tbm inner join tbSampleTest tbs on tbm.TestID=tbs.TestID inner join tbchallanItem tbi on tbi.ItemID =tbs.ItemID  where tbi.ItemID=@ItemID";
                    DataSet ds = GetDataSet(sql, ItemID);
                    if (ds.Tables.Count > 0)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {

                            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                            {
                                dbobj.dbManager.Open();
                                dbobj.dbManager.CreateParameters(12);
                                dbobj.dbManager.AddParameters(0, "@flag", 10);
                                dbobj.dbManager.AddParameters(1, "@TestMethodID", "0");
                                dbobj.dbManager.AddParameters(2, "@TestID", Convert.ToInt32(ds.Tables[0].Rows[i]["TestID"]));
                                dbobj.dbManager.AddParameters(3, "@TestTypeId", Convert.ToInt32(ds.Tables[0].Rows[i]["TestTypeID"]));
                                dbobj.dbManager.AddParameters(4, "@Remark", "");
                                dbobj.dbManager.AddParameters(5, "@UserID", "0");
                                dbobj.dbManager.AddParameters(6, "@Observation", "");
                                dbobj.dbManager.AddParameters(7, "@AssignedToRole", "0");
                                dbobj.dbManager.AddParameters(8, "@TestTypeStatus", "ReleasedAndPrinted");
                                dbobj.dbManager.AddParameters(9, "@ResultId", "inoutparam", ParameterDirection.Output, 150);
                                dbobj.dbManager.AddParameters(10, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
                                dbobj.dbManager.AddParameters(11, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
                                dbobj.dbManager.ExecuteNonQuery(CommandType.StoredProcedure, "sp_tbTestMethod");
                                dbobj.dbManager.Close();
                                dbobj.dbManager.Dispose();
                            }
                        }
                    }
                    // The onclick is rendered in this response, so client-side printing runs on
                    // the next click.
                    btnPrint.Attributes.Add("onclick", "PrintReport();");
                    clsFunction objclsfunction = new clsFunction();
                    DateTime dt1 = DateTime.Now;
                    // Month first, two-digit year, 24-hour time to the minute. The audit call
                    // receives this string, not a DateTime.
                    string date1 = dt1.ToString("MM/dd/yy HH:mm");
                    // A missing UserId in session converts to 0.
                    objclsfunction.Insert_AuditData(Convert.ToInt32(Session["UserId"]), date1, Convert.ToInt32(clsFunction.eActionCategory.ChangingItemStatus), ItemID, sItemRef, Convert.ToInt32(clsFunction.eActionComment.ReleasedandPrinted), Convert.ToString(clsFunction.eActionComment.ReleasedandPrinted));
                    // Returns here because dbManager was already closed above. The close below
                    // runs only when the update did not report "1".
                    return;
                }
                dbobj.dbManager.Close();
                dbobj.dbManager.Dispose();
            }
            else
            {
                btnPrint.Attributes.Add("onclick", "PrintReport();");
            }
        }
    }

    public string getReportDate(int ItemID, string strstaus)
    {
        // Returns the date stored for the given status as text, used exactly as returned; a null
        // result becomes "". The internal report asks for "Tested", the certificate for
        // "Released". The ItemID parameter shadows the field of the same name.
        string ReportDate = "";
        dbobj.dbManager.Open();
        dbobj.dbManager.CreateParameters(15);
        dbobj.dbManager.AddParameters(0, "@flag", 24);
        dbobj.dbManager.AddParameters(1, "@ItemID", Convert.ToInt32(ItemID));
        dbobj.dbManager.AddParameters(2, "@ChallanID", "0");
        dbobj.dbManager.AddParameters(3, "@ItemNm", "");
        dbobj.dbManager.AddParameters(4, "@ItemDescription", "");
        dbobj.dbManager.AddParameters(5, "@Qty", "0");
        dbobj.dbManager.AddParameters(6, "@Returnable", "0");
        dbobj.dbManager.AddParameters(7, "@Specification", "0");
        dbobj.dbManager.AddParameters(8, "@Grade", "");
        dbobj.dbManager.AddParameters(9, "@Status", strstaus);
        dbobj.dbManager.AddParameters(10, "@SpecimenID", "0");
        dbobj.dbManager.AddParameters(11, "@RegistrationDate", System.DateTime.Now);
        dbobj.dbManager.AddParameters(12, "@ResultId", 0, ParameterDirection.Output);
        dbobj.dbManager.AddParameters(13, "@OutParaID", "inoutparam", ParameterDirection.Output, 150);
        dbobj.dbManager.AddParameters(14, "@OutParaTable", "inoutparam", ParameterDirection.Output, 150);
        ReportDate = Convert.ToString(dbobj.dbManager.ExecuteScalar(CommandType.StoredProcedure, "sp_tbChallanItem"));      
        dbobj.dbManager.Close();
        dbobj.dbManager.Dispose();
        return ReportDate;
    }
}
