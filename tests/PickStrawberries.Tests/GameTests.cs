using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WindowsFormsApplication1;
using Xunit;

// Form1 and Game keep their state in static fields, so every test sits in this one class.
public class GameTests
{
  const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
  static List<PictureBox> Pictures => (List<PictureBox>)typeof(Form1).GetField("strawberry", Any).GetValue(null);
  static string Shown(int i) => Path.GetFileName(Pictures[i].ImageLocation);
  static void Raise(Control c, string handler) => typeof(Control).GetMethod(handler, Any).Invoke(c, new object[] { EventArgs.Empty });
  static void Click(int i) => Raise(Pictures[i], "OnClick");
  static void DoubleClick(int i) => Raise(Pictures[i], "OnDoubleClick");
  static Button FormButton(Form1 form, string name) => (Button)typeof(Form1).GetField(name, Any).GetValue(form);

  // Shows a Form1 at the given map size; the level follows as width + height + 2, as the form keeps it.
  static Form1 ShowForm(int width = 3, int height = 3)
  {
    typeof(Form1).GetField("width", Any).SetValue(null, width);
    typeof(Form1).GetField("height", Any).SetValue(null, height);
    typeof(Form1).GetField("Level", Any).SetValue(null, width + height + 2);
    var form = new Form1();
    form.Show();
    return form;
  }

  [Fact]
  public void StartShowsLevel4WithOneUnpickedStrawberryPerPoint()
  {
    using (var form = ShowForm())
    {
      Assert.Equal("PickStrawberries V1.0 (Sam Sample@Example)- Level 4", form.Text);
      Assert.NotEmpty(Game.points);
      Assert.Equal(Game.points.Count, Pictures.Count);
      Assert.All(Pictures, p => Assert.Equal(Path.Combine(Environment.CurrentDirectory, "resources/unpicked.jpg"), p.ImageLocation));
      Assert.All(Pictures, p => Assert.Same(form, p.Parent));
    }
  }
}
