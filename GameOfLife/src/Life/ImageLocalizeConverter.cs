/*
 * Turns a base image name, passed as the converter parameter, into a BitmapImage. The image is
 * loaded from a relative Uri under ../Images/, with a suffix chosen from the current thread's UI
 * culture. The bound value is ignored, and converting back always yields null.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace GameOfLife.Life
{
	public class ImageLocalizeConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			BitmapImage bitmapImage = new BitmapImage();
			string path = System.Convert.ToString(parameter);
			// en-US is matched by its full name before the language switch. Any other English
			// culture falls to the default "En" suffix. For example, parameter "logo" under fr-CA
			// gives ../Images/logoFrench.png.
			if (Thread.CurrentThread.CurrentUICulture.Name == "en-US")
			{
				path = path + "US" + ".png";
			}
			else
			{
				string twoLetterISOLanguageName = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
				switch (twoLetterISOLanguageName)
				{
				case "fr":
					path = path + "French" + ".png";
					break;
				case "de":
					path = path + "German" + ".png";
					break;
				case "es":
					path = path + "Spain" + ".png";
					break;
				case "ko":
					path = path + "Korean" + ".png";
					break;
				case "ru":
					path = path + "Russian" + ".png";
					break;
				default:
					path = path + "En" + ".png";
					break;
				}
			}
			bitmapImage.UriSource = new Uri("../Images/" + path, UriKind.Relative);
			return bitmapImage;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
