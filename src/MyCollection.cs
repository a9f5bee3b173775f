using System;
    
namespace WindowsFormsApplication1{
/// <summary>
/// Unordered array of cells, up to Capacity*Capacity entries.
/// </summary>
class MyCollection
{ const int Capacity=60;
  Cell[] array=new Cell[Capacity*Capacity];
  int Size = 0;

  public MyCollection() { Size=0; }
  
  /// <summary>
  /// Match by grid position, as in Cell.equals.
  /// </summary>
  private bool equal( Cell p1, Cell p2 ) { return(p1.x==p2.x && p1.y == p2.y);}

  public int size() { return(Size); }

  public Cell get(int i) { return array[i]; }

  /// <summary>
  /// The check compares against Capacity*Capacity, the size of the array; only a message is
  /// written before the store.
  /// </summary>
  public void Add(Cell p) {if(Size==Capacity*Capacity) {Console.Write("\n System design size is "+Capacity+"; now it would be over "+Capacity+". exit.\n"); } array[Size++]=p; }

  /// <summary>
  /// Removal swaps in the last entry, so order is not kept.
  /// </summary>
  public void remove(Cell p) {  for(int i=0;i<Size;i++) { if (equal( array[i],p) ) { array[i]=array[Size-1]; Size--; return; } }  }

  public bool contains(Cell p) {  for(int i=0;i<Size;i++) { if (equal( array[i],p) ) { return true; } }  return false; }
}//End of MyCollection
}//end of namespace WindowsFormsApplication1
