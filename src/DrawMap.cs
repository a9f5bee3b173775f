using System;
using System.Collections.Generic;
    
namespace WindowsFormsApplication1{
class DrawMap
{ int CellSize, Width, Height;
  Cell[,] map;
  /// <summary>
  /// Index k holds bit k-1; each bit selects one line shape in addSeg.
  /// </summary>
  int[] segType = { 0, 1, 2,4,8,16,32,64,128,256,512,1024,2048};//type of segments that can be drawn in a Rectangle area.
  int[,] seg;//the segment, each corresponding to 1 type above (0,1,2,4,8,16,32,64,128,256,512,1024,2048 ). 
   List<MyLine> lines;
   List<MyPoint> points;
  Random rnd;
  public DrawMap(int width, int height, int cellsize, Cell[,] Map, List<MyLine> Lines, List<MyPoint> Points) 
  { Width = width; Height = height; CellSize = cellsize; map = Map;
    lines = Lines; points = Points;
    seg = new int[Width,Height];
    rnd = new Random();
    // All segments start empty; createSegments only joins cells still empty.
    for(int i=0; i<Width;i++) for(int j=0; j<Height; j++)  seg[i, j] = segType[0]; 
  } 
    
  
  private void addLine(int x1, int y1, int x2, int y2) { lines.Add(new MyLine(x1,y1,x2,y2) ); }
  private void clearLines() { lines.Clear(); }
  private void addPoint(int x, int y, int type, int status) { points.Add(new MyPoint(x,y,type,status) ); }
  private bool existPoint(int x, int y) { 
      foreach(MyPoint p in points) { if(p.x == x && p.y == y) return true; }
      return false; 
  }
  private void clearPoints() { points.Clear(); }
  
  private void createSegments(double probability1,double probability2,double probability3)
  { 
    // Assignment to 8 types of segments. (combined the 4 edges into 1 segment).
    for(int i=0; i<Width-1;i++) for(int j=0; j<Height-1; j++) {
        //draw (x,y) at the up-left corner within in the rectangle -> segment: (1+4) or (2+8) - join cells horizontally or vertically respectively.
        if(map[i,j].status == map[i+1,j].status && seg[i,j] == segType[0]  && seg[i+1,j] == segType[0]) {
            if(rnd.NextDouble() < probability2) {if(rnd.NextDouble() < 0.5) { seg[i,j] =segType[5];  seg[i+1,j] = segType[9];}   else { seg[i,j] =segType[6];  seg[i+1,j] = segType[10]; }  }
        }
        //draw (x,y) at the up-left corner within in the rectangle -> segment: (1+4) or (2+8) - join cells horizontally or vertically respectively.
        if(map[i,j].status == map[i,j+1].status && seg[i,j] == segType[0]  && seg[i,j+1] == segType[0]) {
            if(rnd.NextDouble() < probability2) {if(rnd.NextDouble() < 0.5) { seg[i,j] = segType[7]; seg[i,j+1] = segType[11];} else { seg[i,j] = segType[8]; seg[i,j+1] = segType[12]; }  }
        }
    }//end of for j,i.
     //just a simple secondary segments generator (1/2/13/23).
    for(int i=0; i<Width;i++) for(int j=0; j<Height; j++) {
        // Cells still empty may get one short diagonal with probability1.
        if(seg[i,j] == segType[0])  {    //add segment here. there are 4 types only.
         if(rnd.NextDouble() < probability1) {if(rnd.NextDouble() < 0.5) seg[i,j] =segType[1]; else seg[i,j] = segType[2]; }
        }
        //assignment of 4 edges of the joint segments: (1+4) (2+8) or (8+16+512) (8+32+1024) None of them::32+64+128
        //next compute combined segment by adding 4 or 8.
        if(seg[i,j] == segType[9] || seg[i,j] == segType[10]) { seg[i,j] += segType[4];  }
        else if(seg[i,j] == segType[11] || seg[i,j] == segType[12]) { seg[i,j] += segType[3];  }
        else { seg[i,j] += segType[3]; seg[i,j] += segType[4];  } 
    }//end for 2 for() loops
  }//end of createSegments

  private void addSeg(int x, int y, int segtype)
   {  int x1,y1,x2,y2 ; 
      // Bits 1 and 2 are the two diagonals of one cell; 4 and 8 its left and top edges; 16 to 128
      // long diagonals over two cells.
      if ( (segtype & segType[1]) != 0 )   { x1=x;y1=y;x2=x+1;y2=y+1;   addLine(x1*CellSize,y1*CellSize, x2*CellSize, y2*CellSize );}
      if ( (segtype & segType[2]) != 0 )    { x1=x;y1=y+1;x2=x+1;y2=y;  addLine(x1*CellSize,y1*CellSize, x2*CellSize, y2*CellSize);}
      if ( (segtype & segType[3]) != 0 )     { x1=x;y1=y;x2=x;y2=y+1;  addLine(x1*CellSize,y1*CellSize, x2*CellSize, y2*CellSize);}
      if ( (segtype & segType[4]) != 0 )    { x1=x;y1=y;x2=x+1;y2=y;  addLine(x1*CellSize,y1*CellSize, x2*CellSize, y2*CellSize);}          
      if ( (segtype & segType[5]) != 0 )  { x1=x;y1=y;x2=x+2;y2=y+1;  addLine(x1*CellSize,y1*CellSize, x2*CellSize, y2*CellSize); }
      if ( (segtype & segType[6]) != 0 ) { x1=x;y1=y+1;x2=x+2;y2=y;  addLine(x1*CellSize,y1*CellSize, x2*CellSize, y2*CellSize); }   
      if ( (segtype & segType[7]) != 0 ) { x1=x;y1=y;x2=x+1;y2=y+2;  addLine(x1*CellSize,y1*CellSize, x2*CellSize, y2*CellSize); }    
      if ( (segtype & segType[8]) != 0 ) { x1=x;y1=y+2;x2=x+1;y2=y;  addLine(x1*CellSize,y1*CellSize, x2*CellSize, y2*CellSize); }
    }   

  public void draw(double probability1,double probability2,double probability3) 
  { createSegments(probability1, probability2, probability3); 
    for(int i=0; i<Width;i++) {  Console.Write("\n");  for(int j=0; j<Height; j++) { addSeg(i,j,seg[i,j]);  } }
    Console.Write("\n"); 
    // Right and bottom borders are added here, since each cell draws only its left and top edges.
    int edgeX = Width*CellSize, edgeY = Height*CellSize ;  //the last column and the last row of the rectangle area.
    for(var w = 0; w < Width; w++)    {  addLine((w)*CellSize, edgeY, (w+1)*CellSize, edgeY ); }
    for(var h = 0; h < Height; h++)   {  addLine( edgeX, (h)*CellSize,  edgeX,(h+1)*CellSize);  }
    drawStrawberry();
  }//end of draw()
  private void drawStrawberry(){  
    for(var i = 0; i < Width; i ++)
          for(var j = 0; j < Height; j ++)
              if(map[i,j].status == Cell.Land) {
                  // Each land cell adds its four corners once; shared corners are skipped.
                  if(!existPoint(i*CellSize, j*CellSize)) addPoint(i*CellSize, j*CellSize, 0, MyPoint.UnClicked);
                  if(!existPoint(i*CellSize, (j+1)*CellSize)) addPoint(i*CellSize, (j+1)*CellSize, 0, MyPoint.UnClicked);
                  if(!existPoint((i+1)*CellSize, j*CellSize)) addPoint((i+1)*CellSize, j*CellSize, 0, MyPoint.UnClicked);
                  if(!existPoint((i+1)*CellSize, (j+1)*CellSize)) addPoint((i+1)*CellSize, (j+1)*CellSize, 0, MyPoint.UnClicked);
              }      
  }
}//End of class DrawMap
}//end of namespace WindowsFormsApplication1
