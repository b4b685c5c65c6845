/*
 * Runs xUnit tests on the delete form, building and showing a fresh Form1 per test and closing it
 * in Dispose. Each test sets the list selection or clicks buttons, then checks the list box, text
 * box, XML file or database bytes against the Data helpers.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using myXmlSerialize_Delete;
using Xunit;

public class DeleteTests : IDisposable
{
	readonly string dataFolder;
	readonly string xmlFile;
	readonly Form1 form;

	public DeleteTests()
	{
		// Data.Lay is given the folder two levels above the startup folder, where Serialize2Tests
		// passes only one level.
		dataFolder = Data.Lay("002_myXmlSerializeDelete", Path.GetDirectoryName(Path.GetDirectoryName(Application.StartupPath)));
		xmlFile = Path.Combine(dataFolder, "deleteArticleInfo.xml");
		form = new Form1();
		form.Show();
	}

	public void Dispose() { form.Dispose(); }

	/// <summary>
	/// List items are turned into strings so they compare equal to the string arrays from
	/// Data.SubTitles.
	/// </summary>
	string[] Listed() { return form.ListBox1.Items.Cast<object>().Select(Convert.ToString).ToArray(); }

	[Fact]
	public void StartListsEverySubtitleAndWritesEveryRow()
	{
		Assert.Equal(Data.SubTitles(Data.Rows), Listed());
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

	[Fact]
	public void YesDeletesThePickedSubtitle()
	{
		using (Data.Answer("Yes", "OK")) form.ListBox1.SelectedIndex = 1;
		// Every row except index 1 is expected to survive, so rows A, B, C leave A and C.
		var left = Data.Rows.Where((row, i) => i != 1).ToArray();
		Assert.Equal(Data.SubTitles(left), Listed());
		Assert.Equal(left, Data.Read(xmlFile));
	}

	[Fact]
	public void NoDeletesNothing()
	{
		string database = Path.Combine(dataFolder, "serializeSample.mdb");
		// The database bytes are read before the selection so that any write to the file makes the
		// arrays differ.
		byte[] before = File.ReadAllBytes(database);
		using (Data.Answer("No", "OK")) form.ListBox1.SelectedIndex = 1;
		Assert.Equal(before, File.ReadAllBytes(database));
	}

	[Fact]
	public void RestoreCopiesTheBackupBack()
	{
		// Deleting row 0 first means the full list and XML can only return if Button3 restores
		// them.
		using (Data.Answer("Yes", "OK")) form.ListBox1.SelectedIndex = 0;
		form.Button3.PerformClick();
		Assert.Equal(Data.SubTitles(Data.Rows), Listed());
		Assert.Equal(Data.Rows, Data.Read(xmlFile));
	}
}
