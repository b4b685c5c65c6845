using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Data
{
	// The rows of the shipped serializeSample.mdb: 月号, タイトル, サブタイトル, 著者, 頁数.
	internal static readonly string[][] Rows =
	{
		new[] { "2004年1月号", "XMLシリアライズ入門", "XmlSerializerの基本", "山田太郎", "12" },
		new[] { "2004年2月号", "ADO.NETとXML", "DataSetをXMLに保存する", "鈴木花子", "8" },
		new[] { "2004年3月号", "Windowsフォーム活用", "ListBoxでデータを選ぶ", "佐藤一郎", "10" },
		new[] { "2004年4月号", "データベース操作", "レコードを削除する", "田中次郎", "6" },
	};

	internal static string[] SubTitles(IEnumerable<string[]> rows) { return rows.Select(r => r[2]).ToArray(); }

	// The lines that "Deserialize" shows for the given rows.
	internal static string Lines(IEnumerable<string[]> rows)
	{
		return string.Concat(rows.Select(r => string.Format("月号={0}:タイトル={1}:サブタイトル={2}:著者={3}:頁数={4}\r\n", r)));
	}

	// The records of a file that the forms wrote, as rows.
	internal static string[][] Read(string xmlFile)
	{
		return XDocument.Load(xmlFile).Root.Elements("articleInfo")
			.Select(a => new[] { "月号", "タイトル", "サブタイトル", "著者", "頁数" }.Select(n => (string)a.Element(n)).ToArray())
			.ToArray();
	}

	// Lays fresh copies of a program's shipped databases in baseFolder\data, where its Form1_Load
	// looks, and returns that data folder.
	internal static string Lay(string program, string baseFolder)
	{
		string from = Path.Combine(Application.StartupPath, "../../../..", program, "data");
		string to = Path.Combine(baseFolder, "data");
		if (Directory.Exists(to)) Directory.Delete(to, true);
		foreach (string file in Directory.GetFiles(from, "*.mdb", SearchOption.AllDirectories))
		{
			string copy = Path.Combine(to, file.Substring(from.Length + 1));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		return to;
	}

	// Clicks the given buttons of the message boxes that Interaction.MsgBox shows, one per box.
	internal static Timer Answer(params string[] buttons)
	{
		var left = new Queue<string>(buttons);
		var timer = new Timer { Interval = 100 };
		timer.Tick += (sender, e) =>
		{
			if (left.Count == 0) return;
			foreach (Form form in Application.OpenForms)
				foreach (Control control in form.Controls)
					if (form.GetType().Name == "MessageBoxForm" && control is Button button && button.Text == left.Peek())
					{
						left.Dequeue();
						button.PerformClick();
						return;
					}
		};
		timer.Start();
		return timer;
	}
}
