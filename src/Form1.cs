/*
 * A Windows Forms window that runs queries against the Northwind database through SqlXmlCommand
 * and shows the XML result either in a grid or in a file. Each of the three tabs has its own Go
 * handler: plain SQL with FOR XML, an XPath query over MappingSchema.xml, and a parameterized
 * query whose XML is built on the client. Each handler calls ExecuteStream and then passes the
 * stream to SaveToSampleXml or loads it into a DataSet bound to that tab's grid. Form1_Load fills
 * in default inputs and the customer list, and the client-side tab reads its parameter from that
 * list.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Data;
using Microsoft.Data.SqlXml;
using System.Data.SqlClient;
using System.Configuration;

namespace MixedSamples_CS
{
	public class Form1 : System.Windows.Forms.Form
	{
		internal System.Windows.Forms.StatusBar appStatusBar;
		internal System.Windows.Forms.TabControl tabStrip;
		internal System.Windows.Forms.TabPage tabQuery;
		internal System.Windows.Forms.CheckBox Query_SaveToFile;
		internal System.Windows.Forms.DataGrid Query_DataGrid;
		internal System.Windows.Forms.Button Query_ButtonGo;
		internal System.Windows.Forms.Label Label2;
		internal System.Windows.Forms.TextBox Query_CommandText;
		internal System.Windows.Forms.Label Label1;
		internal System.Windows.Forms.TextBox Query_ConnectionString;
		internal System.Windows.Forms.TabPage tabXPath;
		internal System.Windows.Forms.CheckBox QueryXPath_SaveToFile;
		internal System.Windows.Forms.DataGrid QueryXPath_DataGrid;
		internal System.Windows.Forms.Button QueryXPath_ButtonGo;
		internal System.Windows.Forms.Label Label3;
		internal System.Windows.Forms.TextBox QueryXPath_CommandText;
		internal System.Windows.Forms.Label Label4;
		internal System.Windows.Forms.TextBox QueryXPath_ConnectionString;
		internal System.Windows.Forms.TabPage tabClientSide;
		internal System.Windows.Forms.CheckBox ClientSide_SaveToFile;
		internal System.Windows.Forms.DataGrid ClientSide_DataGrid;
		internal System.Windows.Forms.Button ClientSide_ButtonGo;
		internal System.Windows.Forms.Label Label6;
		internal System.Windows.Forms.ComboBox ClientSide_CustomersList;
		internal System.Windows.Forms.Label Label5;
		/// <summary>
		/// SqlXmlCommand takes this OLE DB style string. SqlConnection rejects the PROVIDER
		/// keyword, so LoadCustomers uses its own string. Both are set in App.config.
		/// </summary>
		static readonly string NwConnectionString = 
			ConfigurationManager.ConnectionStrings["Northwind"].ConnectionString;

		public Form1()
		{
			InitializeComponent();

		}

		/// <summary>
		/// Windows Forms requires the UI thread to run in a single-threaded apartment.
		/// </summary>
		[STAThreadAttribute()]
		static void Main() 
		{
			Application.Run(new Form1());
		}
		
		/// <summary>
		/// Layout and grid initialization are suspended at the start and resumed at the end, so all
		/// properties are applied in one pass. The three Click handlers and the Load handler are
		/// wired up here.
		/// </summary>
		private void InitializeComponent() 
		{
			this.appStatusBar = new System.Windows.Forms.StatusBar();
			this.tabStrip = new System.Windows.Forms.TabControl();
			this.tabQuery = new System.Windows.Forms.TabPage();
			this.Query_SaveToFile = new System.Windows.Forms.CheckBox();
			this.Query_DataGrid = new System.Windows.Forms.DataGrid();
			this.Query_ButtonGo = new System.Windows.Forms.Button();
			this.Label2 = new System.Windows.Forms.Label();
			this.Query_CommandText = new System.Windows.Forms.TextBox();
			this.Label1 = new System.Windows.Forms.Label();
			this.Query_ConnectionString = new System.Windows.Forms.TextBox();
			this.tabXPath = new System.Windows.Forms.TabPage();
			this.QueryXPath_SaveToFile = new System.Windows.Forms.CheckBox();
			this.QueryXPath_DataGrid = new System.Windows.Forms.DataGrid();
			this.QueryXPath_ButtonGo = new System.Windows.Forms.Button();
			this.Label3 = new System.Windows.Forms.Label();
			this.QueryXPath_CommandText = new System.Windows.Forms.TextBox();
			this.Label4 = new System.Windows.Forms.Label();
			this.QueryXPath_ConnectionString = new System.Windows.Forms.TextBox();
			this.tabClientSide = new System.Windows.Forms.TabPage();
			this.ClientSide_SaveToFile = new System.Windows.Forms.CheckBox();
			this.ClientSide_DataGrid = new System.Windows.Forms.DataGrid();
			this.ClientSide_ButtonGo = new System.Windows.Forms.Button();
			this.Label6 = new System.Windows.Forms.Label();
			this.ClientSide_CustomersList = new System.Windows.Forms.ComboBox();
			this.Label5 = new System.Windows.Forms.Label();
			this.tabStrip.SuspendLayout();
			this.tabQuery.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Query_DataGrid)).BeginInit();
			this.tabXPath.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.QueryXPath_DataGrid)).BeginInit();
			this.tabClientSide.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ClientSide_DataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// appStatusBar
			// 
			this.appStatusBar.Location = new System.Drawing.Point(0, 439);
			this.appStatusBar.Name = "appStatusBar";
			this.appStatusBar.Size = new System.Drawing.Size(584, 22);
			this.appStatusBar.TabIndex = 3;
			this.appStatusBar.Text = "Ready";
			// 
			// tabStrip
			// 
			this.tabStrip.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.tabStrip.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.tabQuery,
																				   this.tabXPath,
																				   this.tabClientSide});
			this.tabStrip.Location = new System.Drawing.Point(8, 8);
			this.tabStrip.Name = "tabStrip";
			this.tabStrip.SelectedIndex = 0;
			this.tabStrip.Size = new System.Drawing.Size(568, 420);
			this.tabStrip.TabIndex = 2;
			// 
			// tabQuery
			// 
			this.tabQuery.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.Query_SaveToFile,
																				   this.Query_DataGrid,
																				   this.Query_ButtonGo,
																				   this.Label2,
																				   this.Query_CommandText,
																				   this.Label1,
																				   this.Query_ConnectionString});
			this.tabQuery.Location = new System.Drawing.Point(4, 22);
			this.tabQuery.Name = "tabQuery";
			this.tabQuery.Size = new System.Drawing.Size(560, 394);
			this.tabQuery.TabIndex = 0;
			this.tabQuery.Text = "Query";
			// 
			// Query_SaveToFile
			// 
			this.Query_SaveToFile.Location = new System.Drawing.Point(8, 80);
			this.Query_SaveToFile.Name = "Query_SaveToFile";
			this.Query_SaveToFile.Size = new System.Drawing.Size(280, 16);
			this.Query_SaveToFile.TabIndex = 6;
			this.Query_SaveToFile.Text = "Save to a disk file (Sample.xml)";
			// 
			// Query_DataGrid
			// 
			this.Query_DataGrid.AlternatingBackColor = System.Drawing.Color.LightGray;
			this.Query_DataGrid.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.Query_DataGrid.AllowNavigation = false;
			this.Query_DataGrid.BackColor = System.Drawing.Color.DarkGray;
			this.Query_DataGrid.CaptionBackColor = System.Drawing.Color.White;
			this.Query_DataGrid.CaptionFont = new System.Drawing.Font("Verdana", 10F);
			this.Query_DataGrid.CaptionForeColor = System.Drawing.Color.Navy;
			this.Query_DataGrid.CaptionText = "Data";
			this.Query_DataGrid.CaptionVisible = false;
			this.Query_DataGrid.DataMember = "";
			this.Query_DataGrid.ForeColor = System.Drawing.Color.Black;
			this.Query_DataGrid.GridLineColor = System.Drawing.Color.Black;
			this.Query_DataGrid.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
			this.Query_DataGrid.HeaderBackColor = System.Drawing.Color.Silver;
			this.Query_DataGrid.HeaderForeColor = System.Drawing.Color.Black;
			this.Query_DataGrid.LinkColor = System.Drawing.Color.Navy;
			this.Query_DataGrid.Location = new System.Drawing.Point(8, 104);
			this.Query_DataGrid.Name = "Query_DataGrid";
			this.Query_DataGrid.ParentRowsBackColor = System.Drawing.Color.White;
			this.Query_DataGrid.ParentRowsForeColor = System.Drawing.Color.Black;
			this.Query_DataGrid.ReadOnly = true;
			this.Query_DataGrid.SelectionBackColor = System.Drawing.Color.Navy;
			this.Query_DataGrid.SelectionForeColor = System.Drawing.Color.White;
			this.Query_DataGrid.Size = new System.Drawing.Size(544, 280);
			this.Query_DataGrid.TabIndex = 5;
			// 
			// Query_ButtonGo
			// 
			this.Query_ButtonGo.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.Query_ButtonGo.BackColor = System.Drawing.Color.AntiqueWhite;
			this.Query_ButtonGo.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.Query_ButtonGo.Location = new System.Drawing.Point(432, 72);
			this.Query_ButtonGo.Name = "Query_ButtonGo";
			this.Query_ButtonGo.Size = new System.Drawing.Size(120, 24);
			this.Query_ButtonGo.TabIndex = 4;
			this.Query_ButtonGo.Text = "Go Get Data";
			this.Query_ButtonGo.Click += new System.EventHandler(this.Query_ButtonGo_Click);
			// 
			// Label2
			// 
			this.Label2.BackColor = System.Drawing.Color.PeachPuff;
			this.Label2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Label2.Location = new System.Drawing.Point(8, 48);
			this.Label2.Name = "Label2";
			this.Label2.Size = new System.Drawing.Size(96, 20);
			this.Label2.TabIndex = 3;
			this.Label2.Text = "Command Text";
			this.Label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// Query_CommandText
			// 
			this.Query_CommandText.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.Query_CommandText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Query_CommandText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Query_CommandText.Location = new System.Drawing.Point(104, 48);
			this.Query_CommandText.Name = "Query_CommandText";
			this.Query_CommandText.Size = new System.Drawing.Size(448, 20);
			this.Query_CommandText.TabIndex = 2;
			this.Query_CommandText.Text = "";
			// 
			// Label1
			// 
			this.Label1.BackColor = System.Drawing.Color.PeachPuff;
			this.Label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Label1.Location = new System.Drawing.Point(8, 24);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(96, 20);
			this.Label1.TabIndex = 1;
			this.Label1.Text = "Connection String";
			this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// Query_ConnectionString
			// 
			this.Query_ConnectionString.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.Query_ConnectionString.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Query_ConnectionString.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Query_ConnectionString.Location = new System.Drawing.Point(104, 24);
			this.Query_ConnectionString.Name = "Query_ConnectionString";
			this.Query_ConnectionString.Size = new System.Drawing.Size(448, 20);
			this.Query_ConnectionString.TabIndex = 0;
			this.Query_ConnectionString.Text = "";
			// 
			// tabXPath
			// 
			this.tabXPath.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.QueryXPath_SaveToFile,
																				   this.QueryXPath_DataGrid,
																				   this.QueryXPath_ButtonGo,
																				   this.Label3,
																				   this.QueryXPath_CommandText,
																				   this.Label4,
																				   this.QueryXPath_ConnectionString});
			this.tabXPath.Location = new System.Drawing.Point(4, 22);
			this.tabXPath.Name = "tabXPath";
			this.tabXPath.Size = new System.Drawing.Size(560, 394);
			this.tabXPath.TabIndex = 2;
			this.tabXPath.Text = "XPath Query";
			this.tabXPath.Visible = false;
			// 
			// QueryXPath_SaveToFile
			// 
			this.QueryXPath_SaveToFile.Location = new System.Drawing.Point(8, 80);
			this.QueryXPath_SaveToFile.Name = "QueryXPath_SaveToFile";
			this.QueryXPath_SaveToFile.Size = new System.Drawing.Size(280, 16);
			this.QueryXPath_SaveToFile.TabIndex = 6;
			this.QueryXPath_SaveToFile.Text = "Save to a disk file (Sample.xml)";
			// 
			// QueryXPath_DataGrid
			// 
			this.QueryXPath_DataGrid.AlternatingBackColor = System.Drawing.Color.LightGray;
			this.QueryXPath_DataGrid.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.QueryXPath_DataGrid.AllowNavigation = false;
			this.QueryXPath_DataGrid.BackColor = System.Drawing.Color.DarkGray;
			this.QueryXPath_DataGrid.CaptionBackColor = System.Drawing.Color.White;
			this.QueryXPath_DataGrid.CaptionFont = new System.Drawing.Font("Verdana", 10F);
			this.QueryXPath_DataGrid.CaptionForeColor = System.Drawing.Color.Navy;
			this.QueryXPath_DataGrid.CaptionText = "Data";
			this.QueryXPath_DataGrid.CaptionVisible = false;
			this.QueryXPath_DataGrid.DataMember = "";
			this.QueryXPath_DataGrid.ForeColor = System.Drawing.Color.Black;
			this.QueryXPath_DataGrid.GridLineColor = System.Drawing.Color.Black;
			this.QueryXPath_DataGrid.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
			this.QueryXPath_DataGrid.HeaderBackColor = System.Drawing.Color.Silver;
			this.QueryXPath_DataGrid.HeaderForeColor = System.Drawing.Color.Black;
			this.QueryXPath_DataGrid.LinkColor = System.Drawing.Color.Navy;
			this.QueryXPath_DataGrid.Location = new System.Drawing.Point(8, 104);
			this.QueryXPath_DataGrid.Name = "QueryXPath_DataGrid";
			this.QueryXPath_DataGrid.ParentRowsBackColor = System.Drawing.Color.White;
			this.QueryXPath_DataGrid.ParentRowsForeColor = System.Drawing.Color.Black;
			this.QueryXPath_DataGrid.ReadOnly = true;
			this.QueryXPath_DataGrid.SelectionBackColor = System.Drawing.Color.Navy;
			this.QueryXPath_DataGrid.SelectionForeColor = System.Drawing.Color.White;
			this.QueryXPath_DataGrid.Size = new System.Drawing.Size(544, 280);
			this.QueryXPath_DataGrid.TabIndex = 5;
			// 
			// QueryXPath_ButtonGo
			// 
			this.QueryXPath_ButtonGo.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.QueryXPath_ButtonGo.BackColor = System.Drawing.Color.AntiqueWhite;
			this.QueryXPath_ButtonGo.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.QueryXPath_ButtonGo.Location = new System.Drawing.Point(432, 72);
			this.QueryXPath_ButtonGo.Name = "QueryXPath_ButtonGo";
			this.QueryXPath_ButtonGo.Size = new System.Drawing.Size(120, 24);
			this.QueryXPath_ButtonGo.TabIndex = 4;
			this.QueryXPath_ButtonGo.Text = "Go Get Data";
			this.QueryXPath_ButtonGo.Click += new System.EventHandler(this.QueryXPath_ButtonGo_Click);
			// 
			// Label3
			// 
			this.Label3.BackColor = System.Drawing.Color.PeachPuff;
			this.Label3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Label3.Location = new System.Drawing.Point(8, 48);
			this.Label3.Name = "Label3";
			this.Label3.Size = new System.Drawing.Size(96, 20);
			this.Label3.TabIndex = 3;
			this.Label3.Text = "Command Text";
			this.Label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// QueryXPath_CommandText
			// 
			this.QueryXPath_CommandText.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.QueryXPath_CommandText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.QueryXPath_CommandText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.QueryXPath_CommandText.Location = new System.Drawing.Point(104, 48);
			this.QueryXPath_CommandText.Name = "QueryXPath_CommandText";
			this.QueryXPath_CommandText.Size = new System.Drawing.Size(448, 20);
			this.QueryXPath_CommandText.TabIndex = 2;
			this.QueryXPath_CommandText.Text = "";
			// 
			// Label4
			// 
			this.Label4.BackColor = System.Drawing.Color.PeachPuff;
			this.Label4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Label4.Location = new System.Drawing.Point(8, 24);
			this.Label4.Name = "Label4";
			this.Label4.Size = new System.Drawing.Size(96, 20);
			this.Label4.TabIndex = 1;
			this.Label4.Text = "Connection String";
			this.Label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// QueryXPath_ConnectionString
			// 
			this.QueryXPath_ConnectionString.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.QueryXPath_ConnectionString.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.QueryXPath_ConnectionString.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.QueryXPath_ConnectionString.Location = new System.Drawing.Point(104, 24);
			this.QueryXPath_ConnectionString.Name = "QueryXPath_ConnectionString";
			this.QueryXPath_ConnectionString.Size = new System.Drawing.Size(448, 20);
			this.QueryXPath_ConnectionString.TabIndex = 0;
			this.QueryXPath_ConnectionString.Text = "";
			// 
			// tabClientSide
			// 
			this.tabClientSide.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.ClientSide_SaveToFile,
																					   this.ClientSide_DataGrid,
																					   this.ClientSide_ButtonGo,
																					   this.Label6,
																					   this.ClientSide_CustomersList,
																					   this.Label5});
			this.tabClientSide.Location = new System.Drawing.Point(4, 22);
			this.tabClientSide.Name = "tabClientSide";
			this.tabClientSide.Size = new System.Drawing.Size(560, 394);
			this.tabClientSide.TabIndex = 1;
			this.tabClientSide.Text = "Client-side Formatting";
			this.tabClientSide.Visible = false;
			// 
			// ClientSide_SaveToFile
			// 
			this.ClientSide_SaveToFile.Location = new System.Drawing.Point(16, 88);
			this.ClientSide_SaveToFile.Name = "ClientSide_SaveToFile";
			this.ClientSide_SaveToFile.Size = new System.Drawing.Size(160, 24);
			this.ClientSide_SaveToFile.TabIndex = 5;
			this.ClientSide_SaveToFile.Text = "Save to file (sample.xml)";
			// 
			// ClientSide_DataGrid
			// 
			this.ClientSide_DataGrid.AlternatingBackColor = System.Drawing.Color.LightGray;
			this.ClientSide_DataGrid.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.ClientSide_DataGrid.AllowNavigation = false;
			this.ClientSide_DataGrid.AllowSorting = false;
			this.ClientSide_DataGrid.BackColor = System.Drawing.Color.DarkGray;
			this.ClientSide_DataGrid.CaptionBackColor = System.Drawing.Color.White;
			this.ClientSide_DataGrid.CaptionFont = new System.Drawing.Font("Verdana", 10F);
			this.ClientSide_DataGrid.CaptionForeColor = System.Drawing.Color.Navy;
			this.ClientSide_DataGrid.CaptionVisible = false;
			this.ClientSide_DataGrid.DataMember = "";
			this.ClientSide_DataGrid.ForeColor = System.Drawing.Color.Black;
			this.ClientSide_DataGrid.GridLineColor = System.Drawing.Color.Black;
			this.ClientSide_DataGrid.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
			this.ClientSide_DataGrid.HeaderBackColor = System.Drawing.Color.Silver;
			this.ClientSide_DataGrid.HeaderForeColor = System.Drawing.Color.Black;
			this.ClientSide_DataGrid.LinkColor = System.Drawing.Color.Navy;
			this.ClientSide_DataGrid.Location = new System.Drawing.Point(8, 120);
			this.ClientSide_DataGrid.Name = "ClientSide_DataGrid";
			this.ClientSide_DataGrid.ParentRowsBackColor = System.Drawing.Color.White;
			this.ClientSide_DataGrid.ParentRowsForeColor = System.Drawing.Color.Black;
			this.ClientSide_DataGrid.ReadOnly = true;
			this.ClientSide_DataGrid.SelectionBackColor = System.Drawing.Color.Navy;
			this.ClientSide_DataGrid.SelectionForeColor = System.Drawing.Color.White;
			this.ClientSide_DataGrid.Size = new System.Drawing.Size(520, 216);
			this.ClientSide_DataGrid.TabIndex = 4;
			// 
			// ClientSide_ButtonGo
			// 
			this.ClientSide_ButtonGo.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.ClientSide_ButtonGo.BackColor = System.Drawing.Color.AntiqueWhite;
			this.ClientSide_ButtonGo.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.ClientSide_ButtonGo.Location = new System.Drawing.Point(440, 64);
			this.ClientSide_ButtonGo.Name = "ClientSide_ButtonGo";
			this.ClientSide_ButtonGo.Size = new System.Drawing.Size(88, 21);
			this.ClientSide_ButtonGo.TabIndex = 3;
			this.ClientSide_ButtonGo.Text = "Go Get Data";
			this.ClientSide_ButtonGo.Click += new System.EventHandler(this.ClientSide_ButtonGo_Click);
			// 
			// Label6
			// 
			this.Label6.Location = new System.Drawing.Point(8, 64);
			this.Label6.Name = "Label6";
			this.Label6.Size = new System.Drawing.Size(104, 21);
			this.Label6.TabIndex = 2;
			this.Label6.Text = "Pick up a customer";
			this.Label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ClientSide_CustomersList
			// 
			this.ClientSide_CustomersList.BackColor = System.Drawing.Color.Linen;
			this.ClientSide_CustomersList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ClientSide_CustomersList.Location = new System.Drawing.Point(112, 64);
			this.ClientSide_CustomersList.Name = "ClientSide_CustomersList";
			this.ClientSide_CustomersList.Size = new System.Drawing.Size(320, 21);
			this.ClientSide_CustomersList.TabIndex = 1;
			// 
			// Label5
			// 
			this.Label5.BackColor = System.Drawing.SystemColors.Info;
			this.Label5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Label5.Location = new System.Drawing.Point(8, 8);
			this.Label5.Name = "Label5";
			this.Label5.Size = new System.Drawing.Size(520, 40);
			this.Label5.TabIndex = 0;
			this.Label5.Text = "The application will execute one of Northwind\'s stored procedures (CustOrderHist" +
				" @custID)  and format the results as XML";
			this.Label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// Form1
			// 
			this.ClientSize = new System.Drawing.Size(584, 461);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.appStatusBar,
																		  this.tabStrip});
			this.Name = "Form1";
			this.Text = "SQLXML 3.0 Samples (C#)";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.tabStrip.ResumeLayout(false);
			this.tabQuery.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.Query_DataGrid)).EndInit();
			this.tabXPath.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.QueryXPath_DataGrid)).EndInit();
			this.tabClientSide.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ClientSide_DataGrid)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Copies the whole stream as text into sample.xml in the working directory, overwriting
		/// any earlier file. Closing the reader also closes the stream it wraps.
		/// </summary>
		void SaveToSampleXml(Stream stm)
		{
			StreamReader sr = new StreamReader(stm);
			StreamWriter sw = new StreamWriter("sample.xml");
			sw.Write(sr.ReadToEnd());
			sw.Close();
			sr.Close();
		}
		
		/// <summary>
		/// ReadXml infers tables from the element names. Callers index Tables[0], so the XML must
		/// yield at least one table.
		/// </summary>
		DataSet SaveToDataSet(Stream stm)
		{
			DataSet ds = new DataSet();
			ds.ReadXml(stm);
			stm.Close();
			return ds;
		}

		/// <summary>
		/// Fill opens and closes the connection itself. The returned table has CustomerID and
		/// ContactName columns, and the customer combo box binds to it.
		/// </summary>
		DataTable LoadCustomers()
		{
			string connectionString = 
				ConfigurationManager.ConnectionStrings["NorthwindSqlClient"].ConnectionString;
			string sqlText = "SELECT CustomerID, ContactName FROM customers";

			// Open database 
			SqlDataAdapter da = new SqlDataAdapter(sqlText,connectionString);
			DataTable dt = new DataTable();

			// Fill the table and return it
			da.Fill(dt);								
			return dt;
		}
		
		/// <summary>
		/// The OLE DB style string is copied into both text boxes, so the user can edit it before
		/// each query. LoadCustomers has no try/catch here, so a database error on load is not
		/// handled.
		/// </summary>
		void Form1_Load(object sender, EventArgs e) 
		{
			Query_ConnectionString.Text = NwConnectionString;
			Query_CommandText.Text = "SELECT firstName, lastName, hiredate FROM employees FOR XML AUTO";

			QueryXPath_ConnectionString.Text = NwConnectionString;
			QueryXPath_CommandText.Text = "Emp[@EmployeeID >3]";

			// With ValueMember set, SelectedValue returns the CustomerID, which
			// ClientSide_ButtonGo_Click passes as the query parameter.
			ClientSide_CustomersList.DataSource = LoadCustomers();
			ClientSide_CustomersList.DisplayMember = "ContactName";
			ClientSide_CustomersList.ValueMember = "CustomerID";
		}

		
		/// <summary>
		/// The XPath is resolved against the relative path MappingSchema.xml. RootTag wraps every
		/// matching element in one Northwind element, so the result is a single well-formed
		/// document.
		/// </summary>
		private void QueryXPath_ButtonGo_Click(
			object sender, System.EventArgs e)
		{

			SqlXmlCommand cmd = new SqlXmlCommand(
				QueryXPath_ConnectionString.Text);
			cmd.CommandText = QueryXPath_CommandText.Text;
			cmd.CommandType = SqlXmlCommandType.XPath;
			cmd.SchemaPath = "MappingSchema.xml";
			cmd.RootTag = "Northwind";

			appStatusBar.Text = "Fetching data...";
			try 
			{
				Stream stm = cmd.ExecuteStream();

				// Both branches consume the stream, so a result goes either to the file or to the
				// grid, never both.
				if (this.QueryXPath_SaveToFile.Checked == true)
				{
					//Purge the grid before replacing the file - keeps file system happy.
					this.QueryXPath_DataGrid.DataSource = null;

					//User chose to save to a file
					SaveToSampleXml(stm);
					appStatusBar.Text = "Saved to file: sample.xml";
					return;
				}

				DataSet ds = SaveToDataSet(stm);

				this.QueryXPath_DataGrid.DataSource = ds.Tables[0];
				appStatusBar.Text = "Saved to table: " + ds.Tables[0].TableName;
			}
			catch(Exception ex)
			{
				appStatusBar.Text = ex.Message;
			}
		}		

		/// <summary>
		/// CommandText must return XML, for example with FOR XML. With the default text, AUTO names
		/// each row element employees, so the status reads "Saved to table: employees".
		/// </summary>
		private void Query_ButtonGo_Click(
			object sender, System.EventArgs e)
		{
			SqlXmlCommand cmd = new SqlXmlCommand(
				Query_ConnectionString.Text);
			cmd.CommandText = Query_CommandText.Text;
			cmd.CommandType = SqlXmlCommandType.Sql;
			cmd.RootTag = "Northwind";

			appStatusBar.Text = "Fetching data...";
			try 
			{
				Stream stm = cmd.ExecuteStream();

			
				if (this.Query_SaveToFile.Checked == true)
				{
					//Purge the grid before replacing the file - keeps file system happy.
					this.Query_DataGrid.DataSource = null;

					//User chose to save to a file
					SaveToSampleXml(stm);
					appStatusBar.Text = "Saved to file: sample.xml";
					return;
				}

				DataSet ds = SaveToDataSet(stm);

				this.Query_DataGrid.DataSource = ds.Tables[0];
				appStatusBar.Text = "Saved to table: " + ds.Tables[0].TableName;
			}
			catch(Exception ex)
			{
				appStatusBar.Text = ex.Message;
			}
		}

		private void ClientSide_ButtonGo_Click(
			object sender, System.EventArgs e)
		{
			SqlXmlCommand cmd = new SqlXmlCommand(NwConnectionString);
			// The server returns a plain rowset, and SQLXML turns it into XML on the client.
			cmd.ClientSideXml = true;
			cmd.CommandType = SqlXmlCommandType.Sql;
			cmd.CommandText = 
				"SELECT orderid, orderdate FROM orders WHERE customerid=? FOR XML AUTO";
			cmd.RootTag = "Northwind";

			// The parameter binds to the ? placeholder by position.
			SqlXmlParameter param = cmd.CreateParameter();
			param.Value = this.ClientSide_CustomersList.SelectedValue;
			string customerName = this.ClientSide_CustomersList.Text;

			appStatusBar.Text = "Fetching data for customer: " + 
				param.Value;
				
			// This handler has no try/catch, unlike the other two, so a failure here is not
			// caught.
			Stream stm = cmd.ExecuteStream();

			if (this.ClientSide_SaveToFile.Checked == true)
			{
				//Purge the grid before replacing the file - keeps file system happy.
				this.ClientSide_DataGrid.DataSource = null;

				//User chose to save to a file
				SaveToSampleXml(stm);
				appStatusBar.Text = "Saved to file: sample.xml";
				return;
			}
			else
			{

				DataSet ds = new DataSet();
				ds.ReadXml(stm);
				stm.Close();
				// A customer without orders gives only the root tag, so ReadXml makes no table.
				if (ds.Tables.Count == 0)
				{
					ds.Tables.Add();
				}

				this.ClientSide_DataGrid.DataSource = ds.Tables[0];
				// For example, a customer with three orders shows "3 order(s) found for", then the
				// contact name and the ID in parentheses.
				appStatusBar.Text = ds.Tables[0].Rows.Count 
					+ " order(s) found for " + customerName + "  ("  + param.Value + ")";
			}				
}
	}
}
