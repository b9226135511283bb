using _Microsoft.Android.Resource.Designer;

namespace Avalonia.Controls.Maui
{
	public class Resource : _Microsoft.Android.Resource.Designer.Resource
	{
		public Resource()
		{
		}
	}
}
