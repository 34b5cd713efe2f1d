using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using GameOfLife;
using Xunit;

/// <summary>
/// The Silverlight Conway control (program 2) joined as its example host joins it: created on the
/// stand-in's UI thread (here the shared app's), clicked once by its MouseLeftButtonUp, read through
/// its bitmap (white = live).
/// </summary>
[Collection("Phone")]
public class ConwayControlTests
{
    private const int kSize = 256;
    private readonly PhoneFixture phone;

    public ConwayControlTests(PhoneFixture phone)
    {
        this.phone = phone;
    }

    [Fact]
    public void ClickStartsTheGenerationsEachTheRuleAppliedToTheOneBefore()
    {
        GameControl control = phone.Invoke(() => new GameControl(kSize));
        int[] pixels = ((WriteableBitmap)((Image)control.Content).Source).Pixels;
        int[] before = phone.Invoke(() => pixels.ToArray());
        for (int frame = 0; frame < 10; frame++)
            Assert.Equal(before, phone.Invoke(() => pixels.ToArray()));

        // A look at the bitmap once a frame from before the click, so no two generations are drawn
        // between two looks; it keeps the first picture that differs.
        int[] next = null;
        void Look()
        {
            if (pixels.SequenceEqual(before))
                Deployment.Current.Dispatcher.BeginInvoke(Look);
            else
                next = pixels.ToArray();
        }
        phone.Invoke(() =>
        {
            Deployment.Current.Dispatcher.BeginInvoke(Look);
            control.RaiseMouseLeftButtonUp(new MouseButtonEventArgs());
        });
        Assert.True(phone.WaitFor(() => next != null, 10));

        bool[,] cells = new bool[kSize, kSize];
        for (int x = 0; x < kSize; x++)
            for (int y = 0; y < kSize; y++)
                cells[x, y] = before[x + y * kSize] == -1;
        int[] expected = new int[kSize * kSize];
        for (int x = 0; x < kSize; x++)
            for (int y = 0; y < kSize; y++)
                expected[x + y * kSize] = Game.rule(cells, x, y) ? -1 : -16777216;
        Assert.Equal(expected, next);
    }
}
