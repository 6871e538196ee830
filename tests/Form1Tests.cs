// Runs each tab as Main builds the form, against the SQL Server stand-in (stubs/sqlserver.py).
using System;
using System.Data;
using System.IO;
using System.Linq;
using MixedSamples_CS;
using Xunit;

namespace MixedSamples.Tests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets its own freshly shown Form1, and
	/// Dispose closes it afterwards.
	/// </summary>
	public class Form1Tests : IDisposable
	{
		readonly Form1 form = new Form1();

		public Form1Tests()
		{
			// The current directory moves to the build output so relative files such as sample.xml
			// and MappingSchema.xml are found there. Deleting sample.xml stops a file from an
			// earlier run from making QueryTabSavesToFile pass.
			Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
			File.Delete("sample.xml");
			// Show raises the form's Load event, which already fills the customer list that
			// LoadFillsCustomerList checks without any click.
			form.Show();
		}

		public void Dispose()
		{
			form.Dispose();
		}

		[Fact]
		public void LoadFillsCustomerList()
		{
			DataTable customers = (DataTable)form.ClientSide_CustomersList.DataSource;
			Assert.Equal(new[] { "ALFKI", "ANATR", "AROUT", "BERGS", "FISSA" },
				customers.Rows.Cast<DataRow>().Select(r => (string)r["CustomerID"]).OrderBy(id => id));
			Assert.Equal("Maria Anders", form.ClientSide_CustomersList.Text);
		}

		[Fact]
		public void QueryTabShowsEmployees()
		{
			form.Query_ButtonGo.PerformClick();

			DataTable employees = (DataTable)form.Query_DataGrid.DataSource;
			Assert.Equal("employees", employees.TableName);
			Assert.Equal(6, employees.Rows.Count);
			Assert.Equal("Saved to table: employees", form.appStatusBar.Text);
		}

		[Fact]
		public void QueryTabSavesToFile()
		{
			// The first click, with the box unchecked, binds the grid. The null DataSource checked
			// below therefore shows that saving to a file clears the grid rather than leaving it
			// unbound.
			form.Query_ButtonGo.PerformClick();
			form.Query_SaveToFile.Checked = true;
			form.Query_ButtonGo.PerformClick();

			Assert.Null(form.Query_DataGrid.DataSource);
			Assert.Equal("Saved to file: sample.xml", form.appStatusBar.Text);
			DataSet saved = new DataSet();
			saved.ReadXml("sample.xml");
			Assert.Equal("Nancy", saved.Tables["employees"].Rows[0]["FirstName"]);
			Assert.Equal(6, saved.Tables["employees"].Rows.Count);
		}

		[Fact]
		public void QueryTabShowsServerErrorInStatusBar()
		{
			form.Query_CommandText.Text = "SELECT title FROM employees FOR XML AUTO";
			form.Query_ButtonGo.PerformClick();

			// StartsWith is used because the status text only has to begin with the server's
			// message.
			Assert.StartsWith("no such column: title", form.appStatusBar.Text);
		}

		[Fact]
		public void ClientSideTabShowsOrdersOfPickedCustomer()
		{
			form.tabStrip.SelectedTab = form.tabClientSide;
			form.ClientSide_CustomersList.SelectedValue = "ANATR";
			form.ClientSide_ButtonGo.PerformClick();

			DataTable orders = (DataTable)form.ClientSide_DataGrid.DataSource;
			Assert.Equal(new[] { "10308", "10625" }, orders.Rows.Cast<DataRow>().Select(r => (string)r["OrderID"]));
			Assert.Equal("2 order(s) found for Ana Trujillo  (ANATR)", form.appStatusBar.Text);

			form.ClientSide_CustomersList.SelectedValue = "FISSA";
			form.ClientSide_ButtonGo.PerformClick();

			// FISSA has no orders, so the grid is still bound to a table, just an empty one.
			Assert.Empty(((DataTable)form.ClientSide_DataGrid.DataSource).Rows);
			Assert.Equal("0 order(s) found for Diego Roel  (FISSA)", form.appStatusBar.Text);
		}

		[Fact]
		public void XPathTabShowsEmployeesOverThreeAndReportsUnknownElement()
		{
			form.tabStrip.SelectedTab = form.tabXPath;
			form.QueryXPath_ButtonGo.PerformClick();

			DataTable emp = (DataTable)form.QueryXPath_DataGrid.DataSource;
			Assert.Equal(new[] { "4", "5", "6" }, emp.Rows.Cast<DataRow>().Select(r => (string)r["EmployeeID"]));
			Assert.Equal("Saved to table: Emp", form.appStatusBar.Text);

			// Dept is not in the mapping schema, so the missing-element message from ExecuteXPath
			// has to reach the status bar unchanged.
			form.QueryXPath_CommandText.Text = "Dept[@ID=1]";
			form.QueryXPath_ButtonGo.PerformClick();
			Assert.Equal("The schema MappingSchema.xml has no element Dept.", form.appStatusBar.Text);
		}
	}
}
