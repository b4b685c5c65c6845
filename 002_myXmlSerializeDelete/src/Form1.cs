/*
 * Deletes article records from an Access database over OLE DB and keeps an XML copy of the
 * remaining records. On load, the data folder is found from the startup path and DataShow fills
 * the list box with subtitles, then serializes every row as an articleInfo array into
 * deleteArticleInfo.xml. Picking a subtitle stores it in searchSubTitle and calls DataDelete,
 * which asks for confirmation, deletes matching rows and reruns DataShow and DataShow2. Button1
 * deserializes that XML into text lines, Button2 shows it raw, and Button3 restores a backup
 * database. filePath must be set first, and DataDelete reuses the connection DataShow last
 * created.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Data.OleDb;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.VisualBasic;

namespace myXmlSerialize_Delete
{
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox _TextBox1;
		private System.Windows.Forms.Button _Button1;
		private System.Windows.Forms.Label _Label1;
		private System.Windows.Forms.Button _Button2;
		private System.Windows.Forms.GroupBox _GroupBox1;
		private System.Windows.Forms.ListBox _ListBox1;
		private System.Windows.Forms.Label _Label2;
		private System.Windows.Forms.Button _Button3;
		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Folder ending in a directory separator, set in Form1_Load; every database and XML path
		/// is built by appending to it.
		/// </summary>
		string filePath;

		// ADO.NET接続オブジェクト
		string conStr;
		/// <summary>
		/// Replaced with a new connection on each DataShow call; DataDelete reopens whichever one
		/// was created last.
		/// </summary>
		OleDbConnection myCon;
		
		// 記事情報をDataTableに入れる
		DataTableCollection myTable;
		/// <summary>
		/// Holds every column of the article table, from which DataShow builds the records it
		/// serializes.
		/// </summary>
		DataTableCollection myTable2;

		//XmlSerializerオブジェクトを作成
		XmlSerializer mySerializer;

		/// <summary>
		/// One serialized record; each XmlElement attribute gives the element name the field is
		/// written under and read back from.
		/// </summary>
		public class articleInfo{
			[System.Xml.Serialization.XmlElement("月号")]
			public string myVol;
			[System.Xml.Serialization.XmlElement("タイトル")]
			public string myTitle;
			[System.Xml.Serialization.XmlElement("サブタイトル")]
			public string mySubTitle;
			[System.Xml.Serialization.XmlElement("著者")]
			public string myAuthor;
			[System.Xml.Serialization.XmlElement("頁数")]
			public int myPage;

			/// <summary>
			/// XmlSerializer needs a public parameterless constructor; it also gives every field a
			/// starting value before any column is copied in.
			/// </summary>
			public articleInfo(){
				myVol = "";
				myTitle = "";
				mySubTitle = "";
				myAuthor = "";
				myPage = 0;
			}
		};

		/// <summary>
		/// Set from the selected list item and read by DataDelete both for the confirmation text
		/// and as the DELETE parameter.
		/// </summary>
		string searchSubTitle;

		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		public static void Main() 
		{
			Application.Run(new Form1());
		}
		public Form1() : base()
		{
			//この呼び出しは、Windows フォーム デザイナで必要です。
			this.Load += new System.EventHandler(this.Form1_Load);
			InitializeComponent();
		}

		/// <summary> 
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null) 
					components.Dispose();
			base.Dispose( disposing );
		}


		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// InitializeComponent assigns each control through these properties, so the setters are
		/// where event handlers get attached.
		/// </summary>
		internal virtual System.Windows.Forms.TextBox TextBox1
		{
			[System.Diagnostics.DebuggerStepThrough()]get
			{
				return _TextBox1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]set
			{
				_TextBox1 = value;
			}
		}
		internal virtual System.Windows.Forms.Button Button1
		{
			[System.Diagnostics.DebuggerStepThrough()]get
			{
				return _Button1;
			}
			// Each setter of a control with a handler detaches it from the old control before
			// attaching it to the new one, so a handler is never registered twice.
			[MethodImpl(MethodImplOptions.Synchronized)]set
			{
				if (_Button1 != null)
				{
					_Button1.Click -= new EventHandler(this.Button1_Click);
				}
				_Button1 = value;
				if (_Button1 != null)
				{
					_Button1.Click += new EventHandler(this.Button1_Click);
				}
			}
		}
		internal virtual System.Windows.Forms.Label Label1
		{
			[System.Diagnostics.DebuggerStepThrough()]get
			{
				return _Label1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]set
			{
				_Label1 = value;
			}
		}
		internal virtual System.Windows.Forms.Button Button2
		{
			[System.Diagnostics.DebuggerStepThrough()]get
			{
				return _Button2;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]set
			{
				if (_Button2 != null)
				{
					_Button2.Click -= new EventHandler(this.Button2_Click);
				}
				_Button2 = value;
				if (_Button2 != null)
				{
					_Button2.Click += new EventHandler(this.Button2_Click);
				}
			}
		}
		internal virtual System.Windows.Forms.GroupBox GroupBox1
		{
			[System.Diagnostics.DebuggerStepThrough()]get
			{
				return _GroupBox1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]set
			{
				_GroupBox1 = value;
			}
		}
		internal virtual System.Windows.Forms.Label Label2
		{
			[System.Diagnostics.DebuggerStepThrough()]get
			{
				return _Label2;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]set
			{
				_Label2 = value;
			}
		}
		internal virtual System.Windows.Forms.ListBox ListBox1
		{
			[System.Diagnostics.DebuggerStepThrough()]get
			{
				return _ListBox1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]set
			{
				if (_ListBox1 != null)
				{
					_ListBox1.SelectedIndexChanged -= new EventHandler(this.ListBox1_SelectedIndexChanged);
				}
				_ListBox1 = value;
				if (_ListBox1 != null)
				{
					_ListBox1.SelectedIndexChanged += new EventHandler(this.ListBox1_SelectedIndexChanged);
				}
			}
		}
		internal virtual System.Windows.Forms.Button Button3
		{
			[System.Diagnostics.DebuggerStepThrough()]get
			{
				return _Button3;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]set
			{
				if (_Button3 != null)
				{
					_Button3.Click -= new EventHandler(this.Button3_Click);
				}
				_Button3 = value;
				if (_Button3 != null)
				{
					_Button3.Click += new EventHandler(this.Button3_Click);
				}
			}
		}
		[DebuggerStepThrough()]private void InitializeComponent()
		{
			this.TextBox1 = new System.Windows.Forms.TextBox();
			this.Button1 = new System.Windows.Forms.Button();
			this.Label1 = new System.Windows.Forms.Label();
			this.Button2 = new System.Windows.Forms.Button();
			this.GroupBox1 = new System.Windows.Forms.GroupBox();
			this.ListBox1 = new System.Windows.Forms.ListBox();
			this.Label2 = new System.Windows.Forms.Label();
			this.Button3 = new System.Windows.Forms.Button();
			this.GroupBox1.SuspendLayout();
			this.SuspendLayout();
			//
			//TextBox1
			//
			this.TextBox1.Font = new System.Drawing.Font("MS UI Gothic", 9.0F, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(128)));
			this.TextBox1.Location = new System.Drawing.Point(336, 72);
			this.TextBox1.Multiline = true;
			this.TextBox1.Name = "TextBox1";
			this.TextBox1.ReadOnly = true;
			this.TextBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.TextBox1.Size = new System.Drawing.Size(552, 408);
			this.TextBox1.TabIndex = 0;
			this.TextBox1.Text = "";
			//
			//Button1
			//
			this.Button1.Font = new System.Drawing.Font("Arial Black", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
			this.Button1.Location = new System.Drawing.Point(536, 32);
			this.Button1.Name = "Button1";
			this.Button1.Size = new System.Drawing.Size(136, 32);
			this.Button1.TabIndex = 1;
			this.Button1.Text = "Deserialize";
			//
			//Label1
			//
			this.Label1.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 24.0F, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(128)));
			this.Label1.Location = new System.Drawing.Point(8, 16);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(240, 32);
			this.Label1.TabIndex = 2;
			this.Label1.Text = "データの削除";
			//
			//Button2
			//
			this.Button2.Font = new System.Drawing.Font("Arial Black", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
			this.Button2.Location = new System.Drawing.Point(336, 32);
			this.Button2.Name = "Button2";
			this.Button2.Size = new System.Drawing.Size(192, 32);
			this.Button2.TabIndex = 3;
			this.Button2.Text = "Look at SerializeXML";
			//
			//GroupBox1
			//
			this.GroupBox1.Controls.Add(this.ListBox1);
			this.GroupBox1.Controls.Add(this.Label2);
			this.GroupBox1.Font = new System.Drawing.Font("MS UI Gothic", 9.0F, FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(128)));
			this.GroupBox1.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
			this.GroupBox1.Location = new System.Drawing.Point(8, 64);
			this.GroupBox1.Name = "GroupBox1";
			this.GroupBox1.Size = new System.Drawing.Size(312, 384);
			this.GroupBox1.TabIndex = 4;
			this.GroupBox1.TabStop = false;
			this.GroupBox1.Text = "データの削除";
			//
			//ListBox1
			//
			this.ListBox1.Font = new System.Drawing.Font("MS UI Gothic", 9.0F, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(128)));
			this.ListBox1.ItemHeight = 12;
			this.ListBox1.Location = new System.Drawing.Point(8, 40);
			this.ListBox1.Name = "ListBox1";
			this.ListBox1.Size = new System.Drawing.Size(296, 328);
			this.ListBox1.TabIndex = 11;
			//
			//Label2
			//
			this.Label2.Font = new System.Drawing.Font("MS UI Gothic", 9.0F, FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(128)));
			this.Label2.Location = new System.Drawing.Point(8, 24);
			this.Label2.Name = "Label2";
			this.Label2.Size = new System.Drawing.Size(80, 16);
			this.Label2.TabIndex = 0;
			this.Label2.Text = "サブタイトル";
			//
			//Button3
			//
			this.Button3.Font = new System.Drawing.Font("MS UI Gothic", 9.0F, FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(128)));
			this.Button3.Location = new System.Drawing.Point(752, 40);
			this.Button3.Name = "Button3";
			this.Button3.Size = new System.Drawing.Size(136, 23);
			this.Button3.TabIndex = 5;
			this.Button3.Text = "データを元に戻す";
			//
			//Form1
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(904, 510);
			this.Controls.Add(this.Button3);
			this.Controls.Add(this.GroupBox1);
			this.Controls.Add(this.Button2);
			this.Controls.Add(this.Label1);
			this.Controls.Add(this.Button1);
			this.Controls.Add(this.TextBox1);
			this.Name = "Form1";
			this.Text = "XMLシリアライズ";
			this.GroupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void Form1_Load(object sender, System.EventArgs e)
		{
			// mdbのあるパスを取得する
			string MyExePath = Application.StartupPath;
			// The path is trimmed twice, one level each time. For a startup path of
			// C:\app\bin\Debug, this first step gives C:\app\bin.
			filePath = Path.GetDirectoryName(MyExePath);
			
			// debugフォルダを親フォルダを削る
			int InStrRev = Strings.InStrRev(filePath, Path.DirectorySeparatorChar.ToString(), -1, Microsoft.VisualBasic.CompareMethod.Binary);
			// Left keeps everything up to and including the last directory separator, so C:\app\bin
			// becomes C:\app\ and the "data\..." paths can be appended directly.
			filePath = Strings.Left(filePath, InStrRev);

			// シリアライズファイルが存在すれば、ボタンを有効にする
			if(File.Exists(filePath+"data\\insertArticleInfo.xml")){
				Button1.Enabled = true;
			}

			// データの表示
			DataShow();
		}
		public void DataShow()
		{
			// The connection string points at serializeSample.mdb under the data folder; Button3
			// overwrites that same file from the backup folder.
			conStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filePath + @"data\serializeSample.mdb;";
			myCon = new OleDbConnection(conStr);
			myCon.Open();

			// 記事情報をDataTableに入れる
			OleDbCommand myCommand = new OleDbCommand("SELECT サブタイトル FROM 記事情報", myCon);
			OleDbDataAdapter myAdapter = new OleDbDataAdapter();
			myAdapter.SelectCommand = myCommand;

			DataSet myDataSet = new DataSet();
			// The first query reads only subtitles, for the list box.
			myAdapter.Fill(myDataSet, "subTitleData");

			//DataTableCollection型のmyTableが回答
			myTable = myDataSet.Tables;
						
			// Clearing first keeps a reload from adding the list a second time; clearing also
			// raises SelectedIndexChanged with no selection.
			ListBox1.Items.Clear();
			for(int i=0; i<myTable["subTitleData"].Rows.Count; i++)
			{
				ListBox1.Items.Add(myTable["subTitleData"].Rows[i]["サブタイトル"]);
			}
			
			// 記事情報をDataTableに入れる
			OleDbCommand myCommand2 = new OleDbCommand("SELECT * FROM 記事情報", myCon);
			myAdapter.SelectCommand = myCommand2;
			
			DataSet myDataSet2 = new DataSet();
			myAdapter.Fill(myDataSet2, "myData");
			// The connection stays open across both fills and is closed only after the second one.
			myCon.Close();

			//DataTableCollection型のmyTableが回答
			myTable2 = myDataSet2.Tables;

			// The array holds one record per row.
			articleInfo[] saveData = new articleInfo[myTable2["myData"].Rows.Count];
		
			// 記事情報登録
			for(int i=0; i<myTable2["myData"].Rows.Count; i++){
				// For example, three rows give an array of three, each built from the row with the
				// same index.
				saveData[i] = new articleInfo();
				saveData[i].myVol = (string)myTable2["myData"].Rows[i]["月号"];
				saveData[i].myTitle = (string)myTable2["myData"].Rows[i]["タイトル"];
				saveData[i].mySubTitle = (string)myTable2["myData"].Rows[i]["サブタイトル"];
				saveData[i].myAuthor = (string)myTable2["myData"].Rows[i]["著者"];
				// Convert.ToInt32 accepts any numeric column type for the page count; an empty one
				// keeps the 0 that the constructor set.
				if(!Convert.IsDBNull(myTable2["myData"].Rows[i]["頁数"])){
					saveData[i].myPage = Convert.ToInt32(myTable2["myData"].Rows[i]["頁数"]);
				}
			}

			mySerializer = new XmlSerializer(typeof(articleInfo[]));

			// Passing false overwrites the file, so the XML always reflects the current table
			// rather than adding to an older copy.
			StreamWriter myWriter = new StreamWriter(filePath+"data\\deleteArticleInfo.xml", false);	  
			mySerializer.Serialize(myWriter, saveData);
			myWriter.Close();
		}

		private void Button1_Click(object sender, System.EventArgs e)
		{
			//シリアライズ(保存する)用テキストボックスのクリア
			TextBox1.Text = string.Empty;
      
			// 複数回使用できます。 
			XmlSerializer mySerializer = 
				new XmlSerializer(typeof(articleInfo[]));

			// ファイルを開く 
			StreamReader mySreader = 
				new StreamReader(this.filePath + @"\data\deleteArticleInfo.xml");

			// If deserializing fails, the catch closes the reader and the text box keeps whatever
			// lines were added before the failure.
			try{
				// デシリアライズ
				articleInfo[] kiji = 
					(articleInfo[])mySerializer.Deserialize(mySreader);

				foreach(articleInfo k in kiji){	    
					// Each record becomes one line of label=value pairs separated by colons,
					// ending in CRLF for the multiline text box.
					this.TextBox1.Text += 
						"月号=" + k.myVol +
						":タイトル=" + k.myTitle +
						":サブタイトル=" + k.mySubTitle +
						":著者=" + k.myAuthor +
						":頁数=" + k.myPage + "\r\n";
				}
				//ストリーム閉じる
				mySreader.Close();
			}
			catch(System.Exception ef){
				//ストリーム閉じる
				mySreader.Close();
			}
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			// 削除データをxml表示
			DataShow2();
		}
		public void DataShow2()
		{
			XmlDocument myXmlDoc = new XmlDocument();
			// Keeping whitespace preserves the serializer's indentation, so OuterXml shows one
			// element per line instead of a single run of text.
			myXmlDoc.PreserveWhitespace = true;

			//XmlドキュメントにXmlファイルの読み込み
			myXmlDoc.Load(filePath + @"\data\deleteArticleInfo.xml");

			TextBox1.Text = myXmlDoc.OuterXml;

			// テキストボックスの一番最後の文字選択
			TextBox1.SelectionStart = Strings.Len(TextBox1.Text);
			// テキストボックスの内容をスクロール
			TextBox1.ScrollToCaret();
		}

		public void DataDelete()
		{
			myCon.Open();
			
			// With the YesNo style, only Yes or No can come back, so both branches close the
			// connection.
			switch(Interaction.MsgBox("[" + searchSubTitle + "]を削除しますか？", MsgBoxStyle.YesNo, "確認"))
			{
				case MsgBoxResult.Yes:
				{
					// SQL文生成オブジェクト
					OleDbCommand myCommand = new OleDbCommand("DELETE FROM 記事情報 WHERE サブタイトル=?;", myCon); 
					// OLE DB binds ? placeholders by position, so this value fills the single ?
					// and its name is not used for matching. Every row whose subtitle equals it is
					// deleted, duplicates included.
					myCommand.Parameters.AddWithValue("@subTitle", searchSubTitle);
					// OleDbDataAdapter生成
					OleDbDataAdapter myAdapter = new OleDbDataAdapter();
					
					myAdapter.DeleteCommand = myCommand;
					myCommand.ExecuteNonQuery();
					// Closing before DataShow keeps the old connection from being left open when
					// DataShow replaces myCon with a new one.
					myCon.Close();
					DataShow();
					// Rereading the table and reshowing the XML makes both the list and the text
					// box show the rows left after the delete.
					DataShow2();

					Interaction.MsgBox("削除しました！", MsgBoxStyle.OkOnly , null);
					break;
				}
				case MsgBoxResult.No:
				{
					Interaction.MsgBox("削除中止しました！", MsgBoxStyle.OkOnly , null);

					myCon.Close();
					break;
				}
			}
		}

		private void ListBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Clearing the list in DataShow raises this event with nothing selected: there is
			// nothing to delete then.
			if(ListBox1.SelectedIndex < 0){
				return;
			}
			searchSubTitle = Convert.ToString(ListBox1.SelectedItem);
			// DataDelete refreshes the list, so by the time it returns the selection is gone;
			// searchSubTitle still holds the chosen text.
			DataDelete();

			if(searchSubTitle.Length > 0){
				// The restore button is enabled only once a non-empty subtitle has been picked.
				Button3.Enabled = true;
			}
		}

		/// <summary>
		/// Copying with overwrite set to true puts the backup database in place of the working one;
		/// the reload and XML view then show the restored rows.
		/// </summary>
		private void Button3_Click(object sender, System.EventArgs e)
		{
			// backupデータコピー
			File.Copy(filePath+@"data\mdb_backupData\serializeSample.mdb", filePath+@"data\serializeSample.mdb", true);
			
			DataShow();
			DataShow2();
		}
	}
}
