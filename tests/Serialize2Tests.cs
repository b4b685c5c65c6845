/*
 * Runs xUnit tests on the serialize form, showing a new Form1 per test. Each test checks the XML
 * written at start-up, or the text box after Button1 or Button2, against Data's rows and the file.
 */
using System;
using System.IO;
using System.Windows.Forms;
using myXmlSerialize_2;
using Xunit;

public class Serialize2Tests : IDisposable
{
	readonly string xmlFile;
	readonly Form1 form;

	public Serialize2Tests()
	{
		// Data.Lay is given the folder one level above the startup folder.
		xmlFile = Path.Combine(Data.Lay("001_myXmlSerialize2", Path.GetDirectoryName(Application.StartupPath)), "articleInfo_2.xml");
		form = new Form1();
		form.Show();
	}

	public void Dispose() { form.Dispose(); }

	[Fact]
	public void StartWritesEveryRowOfTheDatabase()
	{
		Assert.Equal(Data.Rows, Data.Read(xmlFile));
	}

	[Fact]
	public void DeserializeShowsOneLinePerRow()
	{
		form.Button1.PerformClick();
		Assert.Equal(Data.Lines(Data.Rows), form.TextBox1.Text);
	}

	[Fact]
	public void LookAtSerializeXmlShowsTheFile()
	{
		form.Button2.PerformClick();
		Assert.Equal(File.ReadAllText(xmlFile), form.TextBox1.Text);
	}
}
