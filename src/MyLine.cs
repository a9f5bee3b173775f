namespace WindowsFormsApplication1{
public class MyLine{
 /// <summary>
 /// Line ends in pixel units, before the form's offset.
 /// </summary>
 public int x1,y1,x2,y2;
 public MyLine(int x1, int y1, int x2, int y2) { this.x1=x1; this.y1=y1; this.x2=x2; this.y2=y2;}
}//End of class MyLine
}//end of namespace WindowsFormsApplication1
