namespace WindowsFormsApplication1{
public class MyPoint
{  public int x, y, imgType, status;
 /// <summary>
 /// Values for status; the form sets only UnClicked and singleClicked.
 /// </summary>
 public static int UnClicked = 0, singleClicked = 1, doubleClicked = 2;
 public int[] ImgType = {0,1,2,4};
 public MyPoint(int x, int y, int type, int status) { this.x = x; this.y=y; imgType=type; this.status=status; }
}//End of class MyPoint
}//end of namespace WindowsFormsApplication1
