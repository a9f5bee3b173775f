/*
 * Grows a region of Land cells over Game's grid, changing it in place. From a random interior
 * cell, generateLands picks random candidates and makes each Land unless that would cut a non-Land
 * neighbour off from the border, in which case it becomes Lake. After each accepted cell, addLakes
 * makes Lake the fourth corner of any 2x2 square whose other three are Land, and addCandidates
 * queues the cell's Default neighbours.
 */
using System;
namespace WindowsFormsApplication1{
class PlanMap
{ int Width, Height; 
  Cell[,] map;
  /// <summary>
  /// Holds the cells with Candidate status. Each cell enters at most once, since only Default cells
  /// are queued and a picked cell leaves as Land or Lake, so generateLands ends.
  /// </summary>
  MyCollection candidates;
  Random rnd;
  public PlanMap(int width, int height, Cell[,] Map) {map=Map; Width=width; Height=height; candidates=new MyCollection(); rnd=new Random(); }
 
  private void init()
  { int x=rnd.Next(Width-2)+1, y=rnd.Next(Height-2)+1;
    setLand(x,y);
    setCandidate(x-1,y);
    setCandidate(x+1,y);
    setCandidate(x,y-1);
    setCandidate(x,y+1);
  }

  private Cell pickCandidate()
  { if(candidates.size()==0) return null;
    int i = rnd.Next(candidates.size());
    return (candidates.get(i));
  }

  /// <summary>
  /// For each Land side neighbour of p, checks the two diagonal cells beside it: if a diagonal is
  /// also Land, the cell completing that 2x2 square becomes Lake. Example: p=(2,2) with (1,2) and
  /// (1,1) Land turns (2,1) into Lake. A completing cell that is already Land only writes a message
  /// and a map dump.
  /// </summary>
  private void addLakes(Cell p)
  {  int x=p.x; int y=p.y;
   //left the p.
   if (x-1>=0 && map[x-1,y].status == Cell.Land)
   { if(y-1>=0 && map[x-1,y-1].status == Cell.Land)
   {   if(map[x,y-1].status == Cell.Land) {Console.Write("\naddLakes(p): map["+x+","+(y-1)+"].status == Cell.Land. This should not happen.\n"); handleError();} 
     else if(map[x,y-1].status != Cell.Lake) setLake(x,y-1);
   }
   if(y+1<Height && map[x-1,y+1].status == Cell.Land)
   {  if(map[x,y+1].status == Cell.Land) {Console.Write("\naddLakes(p): map["+x+","+(y+1)+"].status == Cell.Land. This should not happen.\n"); handleError();} 
     else if(map[x,y+1].status != Cell.Lake) setLake(x,y+1);
   }
   }
   
   if (y-1>=0 && map[x,y-1].status == Cell.Land)//upper the p.
   { if(x-1>=0 && map[x-1,y-1].status == Cell.Land)
   {    if(map[x-1,y].status == Cell.Land) {Console.Write("\naddLakes(p): map["+(x-1)+","+y+"].status == Cell.Land. This should not happen.\n"); handleError();} 
     else if(map[x-1,y].status != Cell.Lake) setLake(x-1,y); 
   }
    if(x+1<Width && map[x+1,y-1].status == Cell.Land)
   {   if(map[x+1,y].status == Cell.Land) {Console.Write("\naddLakes(p): map["+(x+1)+","+y+"].status == Cell.Land. This should not happen.\n"); handleError();} 
      else if(map[x+1,y].status != Cell.Lake) setLake(x+1,y); 
   }
   }

   if (x+1<Width && map[x+1,y].status == Cell.Land)//on the right of p.
   { if(y-1>=0 && map[x+1,y-1].status == Cell.Land)
   {  if(map[x,y-1].status == Cell.Land) {Console.Write("\naddLakes(p): map["+x+","+(y-1)+"].status == Cell.Land. This should not happen.\n"); handleError();} 
      else if(map[x,y-1].status != Cell.Lake) setLake(x,y-1); 
   }
    if(y+1<Height && map[x+1,y+1].status == Cell.Land)
   {  if(map[x,y+1].status == Cell.Land) {Console.Write("\naddLakes(p): map["+x+","+(y+1)+"].status == Cell.Land. This should not happen.\n"); handleError();} 
     else if(map[x,y+1].status != Cell.Lake) setLake(x,y+1);
   }
   }

   if (y+1<Height && map[x,y+1].status == Cell.Land) //under the p.
   { if(x-1>=0 && map[x-1,y+1].status == Cell.Land)
   {  if(map[x-1,y].status == Cell.Land) {Console.Write("\naddLakes(p): map["+(x-1)+","+y+"].status == Cell.Land. This should not happen.\n"); handleError();} 
     else if(map[x-1,y].status != Cell.Lake) setLake(x-1,y);
   }
   if(x+1<Width && map[x+1,y+1].status == Cell.Land)
   {    if(map[x+1,y].status == Cell.Land) {Console.Write("\naddLakes(p): map["+(x+1)+","+y+"].status == Cell.Land. This should not happen.\n"); handleError();} 
     else if(map[x+1,y].status != Cell.Lake) setLake(x+1,y); 
   }
   }
  }//end of addLakes()

  /// <summary>
  /// Only Default neighbours are queued, so cells made Lake just before by addLakes are never
  /// retried.
  /// </summary>
  private void addCandidates(Cell p)
  {  int x=p.x; int y=p.y;
    if(x-1>=0 && map[x-1,y].status  == Cell.Default) { setCandidate(x-1,y); }
    if(y-1>=0 && map[x,y-1].status  == Cell.Default) { setCandidate(x,y-1); }  
    if(x+1<Width && map[x+1,y].status  == Cell.Default) { setCandidate(x+1,y); }
    if(y+1<Height && map[x,y+1].status  == Cell.Default)  { setCandidate(x,y+1); }
  }//end of addCandidates()

  private void setCandidate(int x, int y){ map[x,y].status=Cell.Candidate; if(!candidates.contains(map[x,y])) { candidates.Add(map[x,y]); } }

  private bool setLand(int x, int y) 
  { map[x,y].status=Cell.Land;
       // The cell is marked Land first so the flood fills below treat it as a wall. If any
       // non-Land side neighbour then cannot reach the border, the cell is turned back to Lake and
       // false is returned.
       if(x-1>=0 && map[x-1,y].status != Cell.Land){ if(isBlocked(x-1,y)) { setLake(x,y); return false; } }
       if(y-1>=0 && map[x,y-1].status != Cell.Land){ if(isBlocked(x,y-1)) { setLake(x,y); return false; } }
       if(x+1<Width && map[x+1,y].status != Cell.Land){ if(isBlocked(x+1,y)) { setLake(x,y); return false; } }
       if(y+1<Height && map[x,y+1].status != Cell.Land) { if(isBlocked(x,y+1)) { setLake(x,y); return false; } }
    candidates.remove(map[x,y]);
    return true;
  }//End of setLand()

  private void setLake(int x, int y) { map[x,y].status=Cell.Lake;  candidates.remove(map[x,y]);}

 //check whether X is connected (not blocked by lakes) to the border. if yes, return false; otherwise, return true;
  private bool isBlocked(int x, int y)
  { MyCollection test=new MyCollection();  test.Add(map[x,y]); map[x,y].counted=false;
    while(true)
    { 
      int i;//find point that is not counted.
      for( i = 0; i < test.size(); i++) { if(!test.get(i).counted) break; }
      // Every reached cell has been expanded without touching the border, so the region is
      // enclosed by Land.
      if(i==test.size()) break;
      x = test.get(i).x; y=test.get(i).y; map[x,y].counted=true;
      if(IsOnBorder(map[x,y])) return false; //it is not surrounded.
      addNB(map[x,y],test); //yes, it could be a neighbour to the border. just count it.
    }
    return true;//if all test counted, but  no neigbours is on the border, then it must be blocked.
  }//end of isBlocked()

  private bool addNB(Cell X, MyCollection nb)
  { int x = X.x; int y = X.y;
    if(x-1 >= 0 && map[x-1,y].status != Cell.Land && !nb.contains(map[x-1,y])) { nb.Add(map[x-1,y]); map[x-1,y].counted=false;}
    if(y-1 >= 0 && map[x,y-1].status != Cell.Land && !nb.contains(map[x,y-1])) { nb.Add(map[x,y-1]); map[x,y-1].counted=false;}
    if(x+1 < Width && map[x+1,y].status != Cell.Land && !nb.contains(map[x+1,y])) { nb.Add(map[x+1,y]); map[x+1,y].counted=false;}
    if(y+1 < Height && map[x,y+1].status != Cell.Land && !nb.contains(map[x,y+1])) { nb.Add(map[x,y+1]); map[x,y+1].counted=false;}
    return false;
  }//end of addNB()

  private bool IsOnBorder(Cell X) { if (X.x==0 || X.y==0 || X.x==Width-1 || X.y==Height-1) return true; else return false; }

  /// <summary>
  /// Writes the grid twice, row by row: first with each cell's column and row labels, then as a
  /// compact O/X/D map for Land, Lake and anything else.
  /// </summary>
  public void handleError()
  { Console.Write("\n");
    for(int h=0;h<Height;h++,Console.Write("\n")) for(int w=0;w<Width;w++)
    { if(map[w,h].status==Cell.Land) Console.Write("m"+w+h+"=L ");
      else if(map[w,h].status==Cell.Lake) Console.Write("m"+w+h+"=X ");
      else Console.Write("m"+w+h+"=D ");
    }
   Console.Write("\n");
   for(int h=0;h<Height;h++,Console.Write("\n")) for(int w=0;w<Width;w++)
    { if(map[w,h].status==Cell.Land) Console.Write("O "); else if(map[w,h].status==Cell.Lake) Console.Write("X "); else Console.Write("D ");  }
    Console.Write("\n");
  }

  public void generateLands()
  { init();
    Cell p;
    // Each pick either becomes Land and spreads, or becomes Lake; addLakes runs before
    // addCandidates so that new Lake cells are not queued.
    while((p=pickCandidate())!=null) { Console.Write("\n setLand("+p.x+","+p.y+")"); if(setLand(p.x,p.y)) {addLakes(p);  addCandidates(p);   } }
    Console.Write("\ngenerateLands(): for those who have not been set to Cell.Land or Cell.Lake, now set them to be Cell.Lake");
    // Cells never reached are still Default and are made Lake here, so afterwards every cell is
    // Land or Lake.
    for(int i=0;i<Width;i++) for(int j=0;j<Height;j++) { if(map[i,j].status!=Cell.Land && map[i,j].status!=Cell.Lake) { setLake(i,j);}}
    Console.Write("\n\n");
    for(int h=0;h<Height;h++,Console.Write("\n")) for(int w=0;w<Width;w++) { if(map[w,h].status==Cell.Land) Console.Write("O "); else if(map[w,h].status==Cell.Lake) Console.Write("X "); else Console.Write("D ");  }

  }
  
}//End of PlanMap
}//end of namespace WindowsFormsApplication1
