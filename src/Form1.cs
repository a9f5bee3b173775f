/*
 * Runs the game window. newGame has Game build a fresh map, then places one PictureBox over each
 * point, with strawberry[i] matching Game.points[i]. Clicks build a walk in WalkRecord, where
 * cellP indexes the latest pick, and a pick counts only if a line in Game.lines joins it to the
 * previous one. Once every point is picked, the walk wins if its last point also joins the first;
 * a win enlarges the grid, and otherwise the same map restarts.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using System.IO;

    
namespace WindowsFormsApplication1{
public class Form1 : Form
{
  static float version = 0.9f;
  /// <summary>
  /// Index in WalkRecord of the latest pick; -1 means nothing is picked yet, and 0 means only the
  /// home point.
  /// </summary>
  static int cellP;
  static List<PictureBox> strawberry = new List<PictureBox>();            
  static int width = 3, height = 3, cellsize = 40, w/*add cell width to allow 2 cells' length*/ = cellsize + 8, h/*ditto*/ = cellsize + 12;
  static int[] WalkRecord;
  /// <summary>
  /// Starts at 8 for a 3x3 grid; the title shows half of it, so 8 reads as Level 4 and 9 as Level
  /// 4.5.
  /// </summary>
  static int Level = width + height + 2;

  protected void newGame()
  {
    cellP = -1;
   if(version < 1.0)
   { if (Level%2==0)  this.Text = "PickStrawberries V1.0 (Sam Sample@Example)- Level " + Level/2;
     else  this.Text = "PickStrawberries V1.0 (Sam Sample@Example) - Level " + Level/2 + ".5";
   }
   else
   { if (Level%2==0) this.Text = "PickStrawberries - Level " + Level/2;
     else  this.Text = "PickStrawberries - Level " + Level/2 + ".5";
   }

    foreach (MyPoint p in Game.points) { p.status = MyPoint.UnClicked; }
    foreach (PictureBox snap in strawberry) { snap.Dispose(); this.Invalidate(); }
    strawberry.Clear(); strawberry.TrimExcess();
    // Order matters: Game.init clears the shared lists before oneGame refills them, and the boxes
    // can only be made once the points exist.
    Game.init(width, height, cellsize); Game.oneGame();  drawStrawBerries();
    // The walk holds one entry per point; a 7x6 map can have more than 49 points.
    WalkRecord = new int[Game.points.Count()];
    // For width 3 this gives 5*96-48 = 432 pixels wide, and for height 3, 5*104-52 = 468 high.
    Size = new Size((width + 2) * (w + w) - w, (height + 2) * (h + h) - h);
    btnNewGame.Location = new Point(w, Size.Height - btnNewGame.Height * 3); 
    btnRestart.Location = new Point(btnNewGame.Location.X + btnNewGame.Width + w, btnNewGame.Location.Y);
  }
  
  protected void restartGame()
  {
    foreach (MyPoint p in Game.points) { p.status = MyPoint.UnClicked; }
    cellP=-1;
    foreach (PictureBox snap in strawberry) { snap.Load(Path.Combine(Environment.CurrentDirectory, "resources/unpicked.jpg")); } 
  }
  
  private void drawStrawBerries()
  {
    // Point coordinates step by twice cellsize. A point at x=80 gets a box at 80+48-10 = 118,
    // centred near 142, close to the line end that OnPaint draws at 140.
    PictureBox snap;
    //-cellsize/4: minus a little extra width, attemp to make the strawberry is at the cross points properly.
    foreach (MyPoint p in Game.points)  
    { snap = new PictureBox(); strawberry.Add(snap);  snap.Size = new Size(w, h); snap.Location = new Point(p.x + w - cellsize / 4, p.y + h - cellsize / 4);
      snap.Load(Path.Combine( Environment.CurrentDirectory, "resources/unpicked.jpg"));  snap.BackColor = Color.Transparent;
      snap.Parent = this;
      snap.Click += new EventHandler(pictureBox_Click);
      snap.DoubleClick += new EventHandler(pictureBox_DoubleClick);
      snap.MouseEnter += new EventHandler(pictureBox_MouseEnter);
      snap.MouseLeave += new EventHandler(pictureBox_MouseLeave);
    }
  }
       
  public Form1()  { InitializeComponent(); }
  protected override void OnPaint(PaintEventArgs e)
  {
    base.OnPaint(e);
    Graphics g = e.Graphics;
    // With cellsize 40 every line is shifted by 60 pixels, which keeps the map off the window edge
    // and in line with the boxes.
    int cX = cellsize+cellsize/2, cY = cX;

    Pen pen = new Pen(Color.Black); pen.Width = 2.0F; 
    foreach (MyLine line in Game.lines) { g.DrawLine(pen,line.x1+cX,line.y1+cY,line.x2+cX,line.y2+cY); }
    pen.Dispose();
  }

  
  private void Form1_Load(object sender, EventArgs e)
  { cellP = -1;
    this.Icon = new System.Drawing.Icon(Path.Combine(Environment.CurrentDirectory, "resources/strawberry-icon.ico"));
    this.BackColor = Color.Ivory;
    btnNewGame.BackColor = Color.Gray; btnRestart.BackColor = Color.Gray;
    newGame();
  }
 
  private void pictureBox_Click(object sender, EventArgs e)
  { //get which point is selected.
    int id=0; for(id=0; id < strawberry.Count();id++) {  if(sender.Equals(strawberry[id])) break;   }

    if(id >= Game.points.Count() || Game.points[id].status == MyPoint.singleClicked ) return;
    //attemping to pick it.
    if (cellP == -1) { strawberry[id].Load(Path.Combine(Environment.CurrentDirectory,"resources/home.jpg")); }
    else if (areNeighbours(id,WalkRecord[cellP])) {strawberry[id].Load(Path.Combine(Environment.CurrentDirectory,"resources/picked0.jpg"));
                                                   // The previous tip switches to the plain picked
                                                   // image, except the home point at index 0, which
                                                   // keeps its home image.
                                                   if(cellP!=0) strawberry[WalkRecord[cellP]].Load(Path.Combine(Environment.CurrentDirectory,"resources/picked.jpg"));
                                                  }
    else return;
    
    cellP++;
    WalkRecord[cellP]=id;
    Game.points[id].status = MyPoint.singleClicked;
    // cellP+1 is the walk length, so this holds once every point has been picked.
    if (cellP+1 == Game.points.Count()) { // All strawberries are picked, now check whether they back home.
      if (areNeighbours(WalkRecord[0], WalkRecord[cellP])) { //win.
         MessageBox.Show("Congratulations!\nYou've been back home!");
         // Since version is below 1.0, the grid grows only while width is at most 6 or the
         // DateTime.Now test fails. Growth alternates 3x3 (Level 8), 4x3 (9), 3x4 (9), 4x4 (10),
         // keeping Level equal to width+height+2.
         if(!(version < 1.0 && (DateTime.Now.Year > 2014 || DateTime.Now.Month>9)) || width <= 6) 
         {  if(width==height){width++;Level++;} else if(width>height){width--;height++;} else { width++; Level++; } // level increment, since level = width+height + 2    
            newGame();
         }
         else { restartGame(); }
       } else { //loss
         MessageBox.Show("Failed! You cannot go back home. Replay.");
         restartGame(); 
       }
    }

  }

  /// <summary>
  /// Returns true only when some line has exactly these two points as its ends, in either
  /// direction; lines and points share pixel coordinates since both come from DrawMap.
  /// </summary>
  private bool areNeighbours(int i, int currentCell)
  { bool ret=false;
    int ix1 = Game.points[i].x; int iy1 = Game.points[i].y; 
    int cx2 = Game.points[currentCell].x; int cy2 = Game.points[currentCell].y; 
      //alert. if they could be neighbours or not.
    foreach (MyLine line in Game.lines) { 
                          if (ix1==line.x1 && iy1==line.y1 &&  cx2==line.x2 && cy2==line.y2 ) { ret=true; break;}
                          if (ix1==line.x2 && iy1==line.y2 &&  cx2==line.x1 && cy2==line.y1 ) { ret=true; break;}
                 }
    // No message during the final closure check, when the walk already holds every point.
    if (!ret && cellP+1 != Game.points.Count()) {  MessageBox.Show("This strawberry and the prevoius one are NOT neighbours!"); } 
    return ret;
  }
  private void pictureBox_DoubleClick(object sender, EventArgs e) {
    if(cellP < 0) return;
    int id=0; for(id=0; id < strawberry.Count();id++) {  if(sender.Equals(strawberry[id])) break;   }
    // Only the latest pick can be undone, so the walk unwinds from its tip backwards.
    if(id!=WalkRecord[cellP] || Game.points[id].status != MyPoint.singleClicked) return;
    strawberry[id].Load(Path.Combine(Environment.CurrentDirectory, "resources/unpicked.jpg"));
    Game.points[id].status = MyPoint.UnClicked;
    cellP--; 
    // The new tip gets the current-pick image; when only home remains, at cellP 0, it keeps its
    // home image.
    if(cellP>0) strawberry[WalkRecord[cellP]].Load(Path.Combine(Environment.CurrentDirectory,"resources/picked0.jpg"));
  }
  
 
 private void pictureBox_MouseEnter(object sender, EventArgs e) { PictureBox snap=(PictureBox)sender; snap.Cursor = Cursors.Hand; }
 private void pictureBox_MouseLeave(object sender, EventArgs e) { PictureBox snap=(PictureBox)sender; snap.Cursor = Cursors.Default; }

 #region Win Form designer code
 /// <summary> 
 /// Required designer variable.
 /// </summary>
 private System.ComponentModel.IContainer components = null;

 private void btnNewGame_Click(object sender, EventArgs e){ newGame(); }
  
 private void btnRestart_Click(object sender, EventArgs e){ restartGame(); }

 /// <summary> 
  /// Clean up any resources being used.
  /// </summary>
  /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
  protected override void Dispose(bool disposing)
  {
    if (disposing && (components != null))
    {
      components.Dispose();
    }
    base.Dispose(disposing);
  }

  #region Windows Form Designer generated code

  /// <summary>
  /// Required method for Designer support - do not modify
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent()
  {
   this.btnNewGame = new System.Windows.Forms.Button();
   this.btnRestart = new System.Windows.Forms.Button();
   this.SuspendLayout();

   this.btnNewGame.Location = new System.Drawing.Point(47, 233);
   this.btnNewGame.Name = "btnNewGame";

   this.btnNewGame.Size = new System.Drawing.Size(87, 23);
   this.btnNewGame.TabIndex = 0;
   this.btnNewGame.Text = "New Game";
   this.btnNewGame.UseVisualStyleBackColor = true;
   this.btnNewGame.Click += new System.EventHandler(this.btnNewGame_Click);

   this.btnRestart.Location = new System.Drawing.Point(171, 233);
   this.btnRestart.Name = "btnRestart";
   this.btnRestart.Size = new System.Drawing.Size(75, 23);
   this.btnRestart.TabIndex = 1;
   this.btnRestart.Text = "Restart";
   this.btnRestart.UseVisualStyleBackColor = true;
   this.btnRestart.Click += new System.EventHandler(this.btnRestart_Click);

   this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
   this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
   this.BackColor = System.Drawing.SystemColors.ControlLight;
   this.ClientSize = new System.Drawing.Size(315, 282);
   this.Controls.Add(this.btnRestart);
   this.Controls.Add(this.btnNewGame);
   this.Name = "Form1";
   this.Text = "Form1";
   this.Load += new System.EventHandler(this.Form1_Load);
   this.ResumeLayout(false);

   }
   #endregion

  private System.Windows.Forms.Button btnNewGame;
  private System.Windows.Forms.Button btnRestart;
 #endregion
}//end of Form1


}//end of namespace
