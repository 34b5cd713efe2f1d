using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using GameOfLife;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
namespace GameOfLife
{
    public partial class App : Application 
    {
    
    }
}
