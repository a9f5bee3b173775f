/*
 * Keeps the lines, points and cell grid as static state that Form1 reads. init resets this state,
 * and oneGame then fills it by planning land with PlanMap and turning the grid into lines and
 * points with DrawMap. Main starts the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
    
namespace WindowsFormsApplication1{
public class Game
{public static List<MyLine> lines = new List<MyLine>(); 
 public static List<MyPoint> points = new List<MyPoint>();
 public static Cell[,] map; 
 public static int width, height, cellsize;
 public static void init(int Width, int Height, int CellSize) 
 { width=Width; height=Height; cellsize = CellSize;
   // A too-small size only writes a message; PlanMap's start cell needs width and height of at
   // least 3.
   if(width<=2 || height<=2) { Console.Write("\nWidth or Height of the map is too small (should >= 3).\n");}
   map=new Cell[width,height];
   for (int i = 0; i < map.GetLength(0); ++i)  for (int j = 0; j < map.GetLength(1); ++j)
       {  if(map[i,j]==null) {map[i,j]=new Cell(); map[i,j].x=i; map[i,j].y=j;}
          map[i,j].status=Cell.Default;
       }
    lines.Clear(); points.Clear(); lines.TrimExcess(); points.TrimExcess();
 }

 public static void oneGame() 
 { PlanMap planmap=new PlanMap(width,height,map); planmap.generateLands(); //alive cells are Cell.Land, dead ones are Cell.Lake.
   // Cell size is doubled here, so with the default 40 the drawn coordinates step by 80 pixels.
   DrawMap drawmap=new DrawMap(width,height,cellsize+cellsize,map,lines,points);
   drawmap.draw(0.3, 0.4, 0.5);
   Console.Write("\nPress any key to exit.");
 }

 [STAThread]
 static void Main()
 { Application.EnableVisualStyles();
   Application.SetCompatibleTextRenderingDefault(false);
   Application.Run(new Form1());
 }
 
}//End of class Game
}//end of namespace WindowsFormsApplication1
