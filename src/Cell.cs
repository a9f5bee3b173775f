/*
 * Holds one grid cell's coordinates, status and a flood-fill flag; equals compares coordinates
 * only and returns false for null.
 */
namespace WindowsFormsApplication1{
public class Cell{
 public const int Default = 0;
 public const int Land = 1;
 public const int Candidate = 2;
 public const int Lake = 3;
 public int x;
 public int y;
 public int status;
 public bool counted;
 public Cell() {counted=false; }
 
 public bool equals(Cell p) 
 { bool ret = false;
  if (p != null) { ret=(this.x == p.x && this.y == p.y);  }
  return ret;
 }
}
}//end of namespace.
