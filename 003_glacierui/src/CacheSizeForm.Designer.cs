using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public partial class CacheSizeForm : BaseForm
{
	private IContainer components = null;

	private PictureBox pictureBox2;

	private Label label2;

	private Label label1;

	private Button button1;

	private Button button2;

	private SeparatorLine dividerLine1;

	private HoverLinkLabel linkLabel1;

	private Label label27;

	private RadioButton radioButton26;

	private Label label28;

	private Label label29;

	private Label label31;

	private Label label30;

	private RadioButton radioButton27;

	private BorderlessReadOnlyTextBox textBox1;

	private Label label10;

	private Label label33;

	private Label label32;

	private RadioButton radioButton28;

	public Availability SelectedUnit
	{
		get
		{
			if (radioButton26.Checked)
			{
				return Availability.a;
			}
			if (radioButton27.Checked)
			{
				return Availability.b;
			}
			if (radioButton28.Checked)
			{
				return Availability.c;
			}
			Logger.Logger.j(StringResources.GetString(23950));
			return Availability.d;
		}
		set
		{
			switch (value)
			{
			case Availability.a:
				radioButton26.Checked = true;
				break;
			case Availability.b:
				radioButton27.Checked = true;
				break;
			case Availability.c:
				radioButton28.Checked = true;
				break;
			default:
				Logger.Logger.j(StringResources.GetString(24023));
				radioButton27.Checked = true;
				break;
			}
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		pictureBox2 = new PictureBox();
		label2 = new Label();
		label1 = new Label();
		button1 = new Button();
		button2 = new Button();
		dividerLine1 = new SeparatorLine();
		linkLabel1 = new HoverLinkLabel();
		label27 = new Label();
		radioButton26 = new RadioButton();
		label28 = new Label();
		label29 = new Label();
		label31 = new Label();
		label30 = new Label();
		radioButton27 = new RadioButton();
		textBox1 = new BorderlessReadOnlyTextBox();
		label10 = new Label();
		label33 = new Label();
		label32 = new Label();
		radioButton28 = new RadioButton();
		((ISupportInitialize)pictureBox2).BeginInit();
		SuspendLayout();
		pictureBox2.Image = glacier_ui.Properties.Resources.BitmapResource16;
		pictureBox2.Location = new Point(16, 15);
		pictureBox2.Margin = new Padding(4);
		pictureBox2.Name = StringResources.GetString(25295);
		pictureBox2.Size = new Size(48, 48);
		pictureBox2.SizeMode = PictureBoxSizeMode.AutoSize;
		pictureBox2.TabIndex = 0;
		pictureBox2.TabStop = false;
		label2.AutoSize = true;
		label2.Location = new Point(79, 47);
		label2.Margin = new Padding(4, 0, 4, 0);
		label2.Name = StringResources.GetString(25583);
		label2.Size = new Size(360, 16);
		label2.TabIndex = 4;
		label2.Text = StringResources.GetString(24135);
		label1.AutoSize = true;
		label1.Font = new Font(StringResources.GetString(25245), 9.75f, FontStyle.Bold, GraphicsUnit.Point, 204);
		label1.Location = new Point(79, 15);
		label1.Margin = new Padding(4, 0, 4, 0);
		label1.Name = StringResources.GetString(25024);
		label1.Size = new Size(164, 16);
		label1.TabIndex = 14;
		label1.Text = StringResources.GetString(16598);
		button1.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		button1.Image = glacier_ui.Properties.Resources.BitmapResource74;
		button1.ImageAlign = ContentAlignment.MiddleRight;
		button1.Location = new Point(159, 483);
		button1.Margin = new Padding(4);
		button1.Name = StringResources.GetString(23905);
		button1.Size = new Size(204, 36);
		button1.TabIndex = 2;
		button1.Text = StringResources.GetString(23899);
		button1.TextAlign = ContentAlignment.MiddleLeft;
		button1.TextImageRelation = TextImageRelation.ImageBeforeText;
		button1.UseVisualStyleBackColor = true;
		button2.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
		button2.DialogResult = DialogResult.Cancel;
		button2.Image = glacier_ui.Properties.Resources.BitmapResource18;
		button2.ImageAlign = ContentAlignment.MiddleRight;
		button2.Location = new Point(371, 483);
		button2.Margin = new Padding(4);
		button2.Name = StringResources.GetString(25052);
		button2.Size = new Size(100, 36);
		button2.TabIndex = 3;
		button2.Text = StringResources.GetString(25346);
		button2.TextImageRelation = TextImageRelation.ImageBeforeText;
		button2.UseVisualStyleBackColor = true;
		dividerLine1.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
		dividerLine1.Location = new Point(16, 81);
		dividerLine1.Name = StringResources.GetString(24897);
		dividerLine1.Size = new Size(458, 2);
		dividerLine1.TabIndex = 42;
		dividerLine1.TabStop = false;
		linkLabel1.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
		linkLabel1.AutoSize = true;
		linkLabel1.Location = new Point(435, 9);
		linkLabel1.Name = StringResources.GetString(25890);
		linkLabel1.RightToLeft = RightToLeft.No;
		linkLabel1.Size = new Size(37, 16);
		linkLabel1.TabIndex = 43;
		linkLabel1.TabStop = true;
		linkLabel1.Text = StringResources.GetString(24514);
		label27.AutoSize = true;
		label27.Location = new Point(13, 97);
		label27.Name = StringResources.GetString(24525);
		label27.Size = new Size(231, 16);
		label27.TabIndex = 47;
		label27.Text = StringResources.GetString(24381);
		radioButton26.AutoSize = true;
		radioButton26.Location = new Point(30, 157);
		radioButton26.Name = StringResources.GetString(24392);
		radioButton26.Size = new Size(87, 20);
		radioButton26.TabIndex = 49;
		radioButton26.TabStop = true;
		radioButton26.Text = StringResources.GetString(16546);
		radioButton26.UseVisualStyleBackColor = true;
		label28.AutoSize = true;
		label28.Location = new Point(49, 184);
		label28.Name = StringResources.GetString(16552);
		label28.Size = new Size(141, 16);
		label28.TabIndex = 50;
		label28.Text = StringResources.GetString(24531);
		label29.AutoSize = true;
		label29.Location = new Point(49, 209);
		label29.Name = StringResources.GetString(24244);
		label29.Size = new Size(187, 16);
		label29.TabIndex = 51;
		label29.Text = StringResources.GetString(24233);
		label31.AutoSize = true;
		label31.Location = new Point(49, 299);
		label31.Name = StringResources.GetString(24202);
		label31.Size = new Size(174, 16);
		label31.TabIndex = 54;
		label31.Text = StringResources.GetString(24474);
		label30.AutoSize = true;
		label30.Location = new Point(49, 274);
		label30.Name = StringResources.GetString(24573);
		label30.Size = new Size(141, 16);
		label30.TabIndex = 53;
		label30.Text = StringResources.GetString(24531);
		radioButton27.AutoSize = true;
		radioButton27.Location = new Point(30, 247);
		radioButton27.Name = StringResources.GetString(24421);
		radioButton27.Size = new Size(81, 20);
		radioButton27.TabIndex = 52;
		radioButton27.TabStop = true;
		radioButton27.Text = StringResources.GetString(24400);
		radioButton27.UseVisualStyleBackColor = true;
		textBox1.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
		textBox1.BackColor = SystemColors.Control;
		textBox1.BorderStyle = BorderStyle.None;
		textBox1.ForeColor = SystemColors.ControlDarkDark;
		textBox1.Location = new Point(16, 436);
		textBox1.Multiline = true;
		textBox1.Name = StringResources.GetString(24391);
		textBox1.ReadOnly = true;
		textBox1.Size = new Size(455, 41);
		textBox1.TabIndex = 95;
		textBox1.Text = StringResources.GetString(24288);
		label10.AutoSize = true;
		label10.Location = new Point(13, 127);
		label10.Name = StringResources.GetString(25176);
		label10.Size = new Size(186, 16);
		label10.TabIndex = 96;
		label10.Text = StringResources.GetString(16591);
		label33.AutoSize = true;
		label33.Location = new Point(49, 389);
		label33.Name = StringResources.GetString(16417);
		label33.Size = new Size(181, 16);
		label33.TabIndex = 99;
		label33.Text = StringResources.GetString(16411);
		label32.AutoSize = true;
		label32.Location = new Point(49, 364);
		label32.Name = StringResources.GetString(16525);
		label32.Size = new Size(141, 16);
		label32.TabIndex = 98;
		label32.Text = StringResources.GetString(24531);
		radioButton28.AutoSize = true;
		radioButton28.Location = new Point(30, 337);
		radioButton28.Name = StringResources.GetString(16615);
		radioButton28.Size = new Size(52, 20);
		radioButton28.TabIndex = 97;
		radioButton28.TabStop = true;
		radioButton28.Text = StringResources.GetString(24397);
		radioButton28.UseVisualStyleBackColor = true;
		AutoScaleDimensions = new SizeF(8f, 16f);
		AutoScaleMode = AutoScaleMode.Font;
		base.ClientSize = new Size(484, 532);
		base.Controls.Add(label33);
		base.Controls.Add(label32);
		base.Controls.Add(radioButton28);
		base.Controls.Add(label10);
		base.Controls.Add(textBox1);
		base.Controls.Add(label31);
		base.Controls.Add(label30);
		base.Controls.Add(radioButton27);
		base.Controls.Add(label29);
		base.Controls.Add(label28);
		base.Controls.Add(radioButton26);
		base.Controls.Add(label27);
		base.Controls.Add(linkLabel1);
		base.Controls.Add(dividerLine1);
		base.Controls.Add(button1);
		base.Controls.Add(button2);
		base.Controls.Add(label1);
		base.Controls.Add(label2);
		base.Controls.Add(pictureBox2);
		Font = new Font(StringResources.GetString(25245), 9.75f);
		base.Margin = new Padding(4);
		base.Name = StringResources.GetString(24339);
		base.StartPosition = FormStartPosition.Manual;
		Text = StringResources.GetString(24321);
		((ISupportInitialize)pictureBox2).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}

	private void radioButton26_CheckedChanged(object sender, EventArgs e)
	{
		updateSelection();
	}

	private void radioButton27_CheckedChanged(object sender, EventArgs e)
	{
		updateSelection();
	}

	private void radioButton28_CheckedChanged(object sender, EventArgs e)
	{
		updateSelection();
	}

	private void button1_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.OK;
	}

	private void button2_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
	}
}
