/*
 * Drives the strawberry game through reflection on Form1 and the static Game state, covering map
 * generation, picking along drawn lines, undo, winning, the width check, both buttons and the
 * hover cursor. Helpers set the form's static size and level before building it, raise events on
 * the PictureBox list the form keeps, and rewrite Game.lines so a chosen walk is joined. A timer
 * closes every other open form and counts it, so message boxes that would block the test can be
 * asserted on.
 */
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
  /// <summary>
  /// Covers public, non-public, static and instance members, so one lookup finds private fields and
  /// protected On* methods alike.
  /// </summary>
  const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
  /// <summary>
  /// Read on each use, so picture boxes made by a new game or a win are seen.
  /// </summary>
  static List<PictureBox> Pictures => (List<PictureBox>)typeof(Form1).GetField("strawberry", Any).GetValue(null);
  /// <summary>
  /// Compares only the file name, so a full path under the current directory reads as
  /// "unpicked.jpg".
  /// </summary>
  static string Shown(int i) => Path.GetFileName(Pictures[i].ImageLocation);
  /// <summary>
  /// Calls Control's protected handler, which raises the event without the window needing real
  /// input.
  /// </summary>
  static void Raise(Control c, string handler) => typeof(Control).GetMethod(handler, Any).Invoke(c, new object[] { EventArgs.Empty });
  static void Click(int i) => Raise(Pictures[i], "OnClick");
  static void DoubleClick(int i) => Raise(Pictures[i], "OnDoubleClick");
  static Button FormButton(Form1 form, string name) => (Button)typeof(Form1).GetField(name, Any).GetValue(form);

  // Message boxes closed while the current form is shown.
  static int messages;

  // Shows a Form1 at the given map size; the level follows as width + height + 2, as the form keeps it.
  // A timer closes each message box, which waits for a press, and counts it.
  static Form1 ShowForm(int width = 3, int height = 3)
  {
    typeof(Form1).GetField("width", Any).SetValue(null, width);
    typeof(Form1).GetField("height", Any).SetValue(null, height);
    // With the default 3 by 3 this sets Level 8, which the title shows as "Level 4"; a win shows
    // 4.5.
    typeof(Form1).GetField("Level", Any).SetValue(null, width + height + 2);
    var form = new Form1();
    var timer = new Timer { Interval = 50 };
    // ToList copies the open forms first, because closing one changes Application.OpenForms during
    // the loop.
    timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList()) { f.Close(); messages++; } };
    // Stops the timer with the form, so it cannot close or count message boxes of a later test.
    form.Disposed += (s, e) => timer.Dispose();
    messages = 0;
    timer.Start();
    // Show rather than ShowDialog keeps this thread running; a message box's own loop still
    // delivers timer ticks.
    form.Show();
    return form;
  }

  // Replaces the drawn lines with a path through the first count points, closed back to the first when asked.
  static void Chain(int count, bool closed)
  {
    var p = Game.points;
    // Cleared first, so only this path joins points; for count 3 it adds p0-p1 and p1-p2, and with
    // closed also p2-p0.
    Game.lines.Clear();
    for (int i = 0; i + 1 < count; i++) Game.lines.Add(new MyLine(p[i].x, p[i].y, p[i + 1].x, p[i + 1].y));
    if (closed) Game.lines.Add(new MyLine(p[count - 1].x, p[count - 1].y, p[0].x, p[0].y));
  }

  // Clicks every point in list order; a win may replace the list on the last click.
  static void Walk()
  {
    // The count is read once, since a win may replace Game.points during the last click.
    int count = Game.points.Count;
    for (int i = 0; i < count; i++) Click(i);
  }

  /// <summary>
  /// A line matches in either direction, with exact coordinates.
  /// </summary>
  static bool Joined(MyPoint a, MyPoint b) => Game.lines.Any(l =>
    (l.x1 == a.x && l.y1 == a.y && l.x2 == b.x && l.y2 == b.y) || (l.x1 == b.x && l.y1 == b.y && l.x2 == a.x && l.y2 == a.y));

  static void AssertFresh()
  {
    // Every point is unclicked and every picture shows the unpicked image.
    Assert.All(Game.points, p => Assert.Equal(MyPoint.UnClicked, p.status));
    Assert.All(Enumerable.Range(0, Pictures.Count), i => Assert.Equal("unpicked.jpg", Shown(i)));
  }

  [Fact]
  public void StartShowsLevel4WithOneUnpickedStrawberryPerPoint()
  {
    using (var form = ShowForm())
    {
      Assert.Equal("PickStrawberries V1.0 (Sam Sample@Example)- Level 4", form.Text);
      Assert.NotEmpty(Game.points);
      Assert.Equal(Game.points.Count, Pictures.Count);
      // ImageLocation holds the full path built from the current directory.
      Assert.All(Pictures, p => Assert.Equal(Path.Combine(Environment.CurrentDirectory, "resources/unpicked.jpg"), p.ImageLocation));
      Assert.All(Pictures, p => Assert.Same(form, p.Parent));
    }
  }

  [Theory]
  [InlineData(3, 3)]
  [InlineData(7, 6)]
  public void MapGenerationMakesLandWithoutBlocksOrClosedLakesAndPointsOnItsCorners(int width, int height)
  {
    Game.init(width, height, 40);
    // Generates a map without any form.
    Game.oneGame();
    var map = Game.map;
    Func<int, int, bool> land = (i, j) => map[i, j].status == Cell.Land;
    // Every cell is land or lake, at least one is land, and no 2x2 square is all land.
    Assert.All(map.Cast<Cell>(), c => Assert.True(c.status == Cell.Land || c.status == Cell.Lake));
    Assert.Contains(map.Cast<Cell>(), c => c.status == Cell.Land);
    for (int i = 0; i + 1 < width; i++) for (int j = 0; j + 1 < height; j++)
      Assert.False(land(i, j) && land(i + 1, j) && land(i, j + 1) && land(i + 1, j + 1), "2x2 land at " + i + "," + j);

    // Every non-land cell reaches the border through non-land cells.
    var open = map.Cast<Cell>().Where(c => !land(c.x, c.y) && (c.x == 0 || c.y == 0 || c.x == width - 1 || c.y == height - 1)).ToList();
    // The list grows while it is read, so cells added later are also expanded; equal counts then
    // mean every non-land cell was reached.
    for (int k = 0; k < open.Count; k++)
      foreach (var c in map.Cast<Cell>())
        if (!land(c.x, c.y) && !open.Contains(c) && Math.Abs(c.x - open[k].x) + Math.Abs(c.y - open[k].y) == 1) open.Add(c);
    Assert.Equal(map.Cast<Cell>().Count(c => !land(c.x, c.y)), open.Count);

    var corners = new HashSet<Tuple<int, int>>();
    foreach (var c in map.Cast<Cell>().Where(c => land(c.x, c.y)))
      for (int dx = 0; dx <= 1; dx++) for (int dy = 0; dy <= 1; dy++) corners.Add(Tuple.Create((c.x + dx) * 80, (c.y + dy) * 80));
    Assert.Equal(corners.Count, Game.points.Count);
    Assert.True(corners.SetEquals(Game.points.Select(p => Tuple.Create(p.x, p.y))));

    // Each edge along the bottom and right borders is expected among the lines.
    for (int i = 0; i < width; i++) Assert.Contains(Game.lines, l => l.x1 == i * 80 && l.y1 == height * 80 && l.x2 == (i + 1) * 80 && l.y2 == height * 80);
    for (int j = 0; j < height; j++) Assert.Contains(Game.lines, l => l.x1 == width * 80 && l.y1 == j * 80 && l.x2 == width * 80 && l.y2 == (j + 1) * 80);
  }

  [Fact]
  public void PickMakesHomeThenFollowsTheLinesOnly()
  {
    using (var form = ShowForm())
    {
      // A home, a strawberry joined to it, and one not joined to that second one, on the drawn lines.
      Func<int[]> choose = () => (from a in Enumerable.Range(0, Game.points.Count) from b in Enumerable.Range(0, Game.points.Count)
                                  from c in Enumerable.Range(0, Game.points.Count)
                                  where a != b && a != c && b != c && Joined(Game.points[a], Game.points[b]) && !Joined(Game.points[b], Game.points[c])
                                  select new[] { a, b, c }).FirstOrDefault();
      var pick = choose();
      // Up to 20 new maps are tried when no such triple exists.
      for (int tries = 0; pick == null && tries < 20; tries++) { FormButton(form, "btnNewGame").PerformClick(); pick = choose(); }
      Assert.NotNull(pick);
      var p = Game.points;

      Click(pick[0]);
      Assert.Equal("home.jpg", Shown(pick[0]));
      Assert.Equal(MyPoint.singleClicked, p[pick[0]].status);
      Click(pick[1]);
      Assert.Equal("picked0.jpg", Shown(pick[1]));
      Assert.Equal("home.jpg", Shown(pick[0]));
      Click(pick[0]);
      // Clicking home again after a pick changes nothing.
      Assert.Equal("home.jpg", Shown(pick[0]));
      Assert.Equal("picked0.jpg", Shown(pick[1]));
      Assert.Equal(0, messages);
      // A strawberry not joined to the last pick raises one message and stays unpicked.
      Click(pick[2]);
      Assert.Equal(1, messages);
      Assert.Equal("unpicked.jpg", Shown(pick[2]));
      Assert.Equal(MyPoint.UnClicked, p[pick[2]].status);
    }
  }

  [Fact]
  public void UndoTakesBackOnlyTheLastPick()
  {
    using (var form = ShowForm())
    {
      Chain(3, false);
      // Before any pick a double click changes nothing.
      DoubleClick(0);
      Assert.Equal("unpicked.jpg", Shown(0));
      Click(0); Click(1); Click(2);
      // The latest pick shows picked0; earlier ones show picked.
      Assert.Equal(new[] { "home.jpg", "picked.jpg", "picked0.jpg" }, new[] { Shown(0), Shown(1), Shown(2) });
      // Only the last pick can be undone; this double click leaves point 1 as it was.
      DoubleClick(1);
      Assert.Equal(MyPoint.singleClicked, Game.points[1].status);
      Assert.Equal("picked.jpg", Shown(1));
      DoubleClick(2);
      Assert.Equal(MyPoint.UnClicked, Game.points[2].status);
      // Undoing the last pick makes the one before it the latest again.
      Assert.Equal(new[] { "home.jpg", "picked0.jpg", "unpicked.jpg" }, new[] { Shown(0), Shown(1), Shown(2) });
      DoubleClick(1);
      Assert.Equal(new[] { "home.jpg", "unpicked.jpg" }, new[] { Shown(0), Shown(1) });
      Click(1);
      Assert.Equal("picked0.jpg", Shown(1));
    }
  }

  [Fact]
  public void FinishingTheWalkWinsOnlyWhenTheLastIsJoinedToHome()
  {
    using (var form = ShowForm())
    {
      var firstPictures = Pictures.ToList();
      // Closed path: the final strawberry is joined back to home, so the walk wins.
      Chain(Game.points.Count, true);
      Walk();
      Assert.Equal(1, messages);
      Assert.Equal("PickStrawberries V1.0 (Sam Sample@Example) - Level 4.5", form.Text);
      // After the win the map grows from 3 to 4 cells wide and gets new picture boxes.
      Assert.Equal(4, Game.map.GetLength(0));
      Assert.Equal(Game.points.Count, Pictures.Count);
      Assert.Empty(Pictures.Intersect(firstPictures));
      AssertFresh();

      // Open path: the final strawberry is not joined to home, so the walk is cleared with a
      // message on the same size map.
      Chain(Game.points.Count, false);
      Walk();
      Assert.Equal(2, messages);
      Assert.Equal(4, Game.map.GetLength(0));
      AssertFresh();
      Click(1);
      // With the walk cleared, any strawberry can become home again.
      Assert.Equal("home.jpg", Shown(1));
    }
  }

  [Fact]
  public void TrialCheckRestartsTheSameMapOnceWidthPassesSix()
  {
    using (var form = ShowForm(7, 6))
    {
      var map = Game.map;
      var pictures = Pictures.ToList();
      Chain(Game.points.Count, true);
      Walk();
      Assert.Equal(1, messages);
      // At width 7 a win keeps the same map object and pictures, yet the level still rises to 7.5.
      Assert.Same(map, Game.map);
      Assert.Equal(pictures, Pictures);
      Assert.EndsWith("Level 7.5", form.Text);
      AssertFresh();
    }
  }

  [Fact]
  public void RestartButtonClearsTheWalkOnTheSameMap()
  {
    using (var form = ShowForm())
    {
      Chain(2, false);
      var pictures = Pictures.ToList();
      // Picks two, then restart must unpick them while keeping the picture boxes.
      Click(0); Click(1);
      FormButton(form, "btnRestart").PerformClick();
      Assert.Equal(pictures, Pictures);
      AssertFresh();
      Click(1);
      Assert.Equal("home.jpg", Shown(1));
    }
  }

  [Fact]
  public void NewGameButtonMakesANewMapAtTheSameLevel()
  {
    using (var form = ShowForm())
    {
      var points = Game.points.ToList();
      var pictures = Pictures.ToList();
      FormButton(form, "btnNewGame").PerformClick();
      Assert.Empty(Game.points.Intersect(points));
      Assert.Empty(Pictures.Intersect(pictures));
      // The old picture boxes are disposed, not just removed from the list.
      Assert.All(pictures, p => Assert.True(p.IsDisposed));
      Assert.Equal(Game.points.Count, Pictures.Count);
      Assert.EndsWith("- Level 4", form.Text);
    }
  }

  [Fact]
  public void HoverShowsTheHandCursor()
  {
    using (var form = ShowForm())
    {
      // Entering sets the hand cursor; leaving restores the default.
      Raise(Pictures[0], "OnMouseEnter");
      Assert.Equal(Cursors.Hand, Pictures[0].Cursor);
      Raise(Pictures[0], "OnMouseLeave");
      Assert.Equal(Cursors.Default, Pictures[0].Cursor);
    }
  }
}
