/*
 * Loads every row of a table from an Access database through the Jet OLE DB provider when the form
 * loads. Each row is copied into an articleInfo object, and the array is serialized to an XML file
 * in a data folder. The Deserialize button reads that XML back into objects and lists one line per
 * record in the read-only text box. The other button shows the file's raw XML. Both buttons depend
 * on filePath and the XML file set up by Form1_Load, so the load handler must have run and written
 * the file first.
 */
namespace myXmlSerialize_2 {
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Data;
  using System.Diagnostics;
  using System.Runtime.CompilerServices;
  using System.Windows.Forms;
  using System.Xml;
  using System.Xml.Serialization;
  using System.Data.OleDb;
  using System.IO;

  public class Form1 : System.Windows.Forms.Form {
    [AccessedThroughProperty("Label1")]
    private System.Windows.Forms.Label _Label1;
    [AccessedThroughProperty("Button1")]
    private System.Windows.Forms.Button _Button1;
    [AccessedThroughProperty("Button2")]
    private System.Windows.Forms.Button _Button2;
    [AccessedThroughProperty("TextBox1")]
    private System.Windows.Forms.TextBox _TextBox1;
    private System.ComponentModel.IContainer components;
    string filePath;
    string conStr;
    OleDbConnection myCon;
    DataTableCollection myTable;
    /// <summary>
    /// Button1_Click declares its own local serializer of the same type, which hides this field
    /// inside that handler.
    /// </summary>
    XmlSerializer mySerializer;

    [System.STAThread()]
    public static void Main() {
      Application.Run(new Form1());
    }
    public Form1() {
      // Form1_Load is only subscribed here; it runs when the form is first shown, after
      // InitializeComponent has created the controls.
      Load += new EventHandler(Form1_Load);
      InitializeComponent();
    }
    protected override void Dispose(bool disposing) {
      if (disposing == true) {
        if ((components != null)) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }
    internal virtual System.Windows.Forms.TextBox TextBox1 {
      [System.Diagnostics.DebuggerStepThrough()]
      get {
        return this._TextBox1;
      }
      [System.Diagnostics.DebuggerStepThrough()]
      [MethodImpl(MethodImplOptions.Synchronized)]
      set {
        this._TextBox1 = value;
      }
    }
    internal virtual System.Windows.Forms.Button Button1 {
      [System.Diagnostics.DebuggerStepThrough()]
      get {
        return this._Button1;
      }
      [System.Diagnostics.DebuggerStepThrough()]
      [MethodImpl(MethodImplOptions.Synchronized)]
      set {
        // The old button loses its Click handler before the new one gains it, so replacing the
        // control never leaves a handler on a discarded button. Button2 below works the same way.
        if ((this._Button1 != null)) {
          this._Button1.Click -= new System.EventHandler(this.Button1_Click);
        }
        this._Button1 = value;
        if ((this._Button1 != null)) {
          this._Button1.Click += new System.EventHandler(this.Button1_Click);
        }
      }
    }
    internal virtual System.Windows.Forms.Label Label1 {
      [System.Diagnostics.DebuggerStepThrough()]
      get {
        return this._Label1;
      }
      [System.Diagnostics.DebuggerStepThrough()]
      [MethodImpl(MethodImplOptions.Synchronized)]
      set {
        this._Label1 = value;
      }
    }
    internal virtual System.Windows.Forms.Button Button2 {
      [System.Diagnostics.DebuggerStepThrough()]
      get {
        return this._Button2;
      }
      [System.Diagnostics.DebuggerStepThrough()]
      [MethodImpl(MethodImplOptions.Synchronized)]
      set {
        if ((this._Button2 != null)) {
          this._Button2.Click -= new System.EventHandler(this.Button2_Click);
        }
        this._Button2 = value;
        if ((this._Button2 != null)) {
          this._Button2.Click += new System.EventHandler(this.Button2_Click);
        }
      }
    }
    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent() {
      this.TextBox1 = new System.Windows.Forms.TextBox();
      this.Button1 = new System.Windows.Forms.Button();
      this.Label1 = new System.Windows.Forms.Label();
      this.Button2 = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // TextBox1
      // 
      this.TextBox1.Font = new System.Drawing.Font("MS UI Gothic", 10.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (System.Byte)128);
      this.TextBox1.Location = new System.Drawing.Point(16, 88);
      this.TextBox1.Multiline = true;
      this.TextBox1.Name = "TextBox1";
      this.TextBox1.ReadOnly = true;
      this.TextBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      this.TextBox1.Size = new System.Drawing.Size(880, 408);
      this.TextBox1.TabIndex = 0;
      this.TextBox1.Text = "";
      // 
      // Button1
      // 
      this.Button1.Font = new System.Drawing.Font("Arial Black", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (System.Byte)0);
      this.Button1.Location = new System.Drawing.Point(216, 48);
      this.Button1.Name = "Button1";
      this.Button1.Size = new System.Drawing.Size(136, 32);
      this.Button1.TabIndex = 1;
      this.Button1.Text = "Deserialize";
      // 
      // Label1
      // 
      this.Label1.Font = new System.Drawing.Font("Arial Black", 18f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (System.Byte)128);
      this.Label1.Location = new System.Drawing.Point(16, 8);
      this.Label1.Name = "Label1";
      this.Label1.Size = new System.Drawing.Size(408, 32);
      this.Label1.TabIndex = 2;
      this.Label1.Text = "XML Serialize and Deserialize";
      // 
      // Button2
      // 
      this.Button2.Font = new System.Drawing.Font("Arial Black", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (System.Byte)0);
      this.Button2.Location = new System.Drawing.Point(16, 48);
      this.Button2.Name = "Button2";
      this.Button2.Size = new System.Drawing.Size(192, 32);
      this.Button2.TabIndex = 3;
      this.Button2.Text = "Look at SerializeXML";
      // 
      // Form1
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
      this.ClientSize = new System.Drawing.Size(904, 510);
      this.Controls.Add(this.Button2);
      this.Controls.Add(this.Label1);
      this.Controls.Add(this.Button1);
      this.Controls.Add(this.TextBox1);
      this.Name = "Form1";
      this.Text = "XMLシリアライズ";
      this.ResumeLayout(false);

    }
    private void Form1_Load(object sender, System.EventArgs e) {
      string exeFilePath;
      exeFilePath = System.Windows.Forms.Application.StartupPath;
      // For example, a StartupPath of C:\app\bin gives a filePath of C:\app, so the database is
      // read from C:\app\data\serializeSample.mdb.
      filePath = System.IO.Path.GetDirectoryName(exeFilePath);
      conStr = ("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + (filePath + "\\data\\serializeSample.mdb;"));
      myCon = new OleDbConnection(conStr);
      myCon.Open();
      OleDbCommand myCommand = new OleDbCommand("SELECT * FROM 記事情報", myCon);
      OleDbDataAdapter myAdapter = new OleDbDataAdapter();
      myAdapter.SelectCommand = myCommand;
      DataSet myDataSet = new DataSet();
      // Fill creates a table named "myData" in the DataSet, and the lines below look it up by that
      // name.
      myAdapter.Fill(myDataSet, "myData");
      myTable = myDataSet.Tables;
      myCon.Close();
      // The array is sized to the row count, so a table with no rows serializes as an empty array.
      articleInfo[] myOriginData = new articleInfo[myTable["myData"].Rows.Count];
      int i;
      // Each named column must exist in the result set, or the indexer throws.
      for (i = 0; i <= (myTable["myData"].Rows.Count - 1); i++) {
        myOriginData[i] = new articleInfo();
        myOriginData[i].myVol = myTable["myData"].Rows[i]["月号"].ToString();
        myOriginData[i].myTitle = myTable["myData"].Rows[i]["タイトル"].ToString();
        myOriginData[i].mySubTitle = myTable["myData"].Rows[i]["サブタイトル"].ToString();
        myOriginData[i].myAuthor = myTable["myData"].Rows[i]["著者"].ToString();
        // ToString on the text columns turns DBNull into an empty string, and a DBNull page count
        // keeps the 0 that the constructor set.
        if (!Convert.IsDBNull(myTable["myData"].Rows[i]["頁数"])) {
          myOriginData[i].myPage = Convert.ToInt32(myTable["myData"].Rows[i]["頁数"]);
        }

      }
      // The serializer writes each record's fields under the element names set by the XmlElement
      // attributes in articleInfo.
      mySerializer = new XmlSerializer(typeof(articleInfo[]));
      // Passing false overwrites the file, so each start replaces the XML written by the previous
      // run.
      StreamWriter myWriter = new StreamWriter((filePath + "\\data\\articleInfo_2.xml"), false);
      mySerializer.Serialize(myWriter, myOriginData);
      myWriter.Close();
    }
    private void Button1_Click(object sender, System.EventArgs e) {
      // The text is cleared first because the loop below appends to it.
      TextBox1.Text = string.Empty;
      XmlSerializer mySerializer = new XmlSerializer(typeof(articleInfo[]));
      StreamReader myReader = new StreamReader((filePath + "\\data\\articleInfo_2.xml"));
      try {
        // A missing or malformed file, or XML that does not match articleInfo[], throws here, and
        // the catch below leaves the box empty.
        var myDeserializeData = ((articleInfo[])(mySerializer.Deserialize(myReader)));
        foreach (articleInfo myNewData in myDeserializeData) {
          // Each record becomes one line; for example, a page count of 12 appears as 頁数=12, and
          // the trailing CRLF breaks lines in the multiline box.
          TextBox1.Text = TextBox1.Text + string.Format("月号={0}:タイトル={1}:サブタイトル={2}:著者={3}:頁数={4}", myNewData.myVol, myNewData.myTitle, myNewData.mySubTitle, myNewData.myAuthor, myNewData.myPage) + "\r\n";
        }
        myReader.Close();
      }
      catch (Exception) {
        // The handler ends silently on any error, and the finally block still runs after this
        // return.
        myReader.Close();
        return;
      }
      finally {
        myReader.Close();
      }
    }
    private void Button2_Click(object sender, System.EventArgs e) {
      XmlDocument myDoc = new XmlDocument();
      // Keeping whitespace preserves the indentation and line breaks the serializer wrote, so
      // OuterXml shows the file's layout rather than one unbroken line.
      myDoc.PreserveWhitespace = true;
      myDoc.Load((filePath + "\\data\\articleInfo_2.xml"));
      TextBox1.Text = myDoc.OuterXml;
    }
    /// <summary>
    /// XmlSerializer needs these public fields and a parameterless constructor to read and write
    /// the records.
    /// </summary>
    public class articleInfo {
      [XmlElement("月号")]
      public string myVol;
      [XmlElement("タイトル")]
      public string myTitle;
      [XmlElement("サブタイトル")]
      public string mySubTitle;
      [XmlElement("著者")]
      public string myAuthor;
      [XmlElement("頁数")]
      public int myPage;
      /// <summary>
      /// When the XML omits an element, deserialization leaves that field at this default: an empty
      /// string, or 0 for the page count.
      /// </summary>
      public articleInfo() {
        myVol = string.Empty;
        myTitle = string.Empty;
        mySubTitle = string.Empty;
        myAuthor = string.Empty;
        myPage = 0;
      }
    }
  }
}
