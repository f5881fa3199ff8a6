using System;
using System.Globalization;
using System.Drawing;
using System.Resources;
using System.Reflection;

namespace Jalteren.Resources
{
	/// <summary>
	/// Provides a simple way to get resource information.
	/// </summary>
	internal sealed class ResourceSingleton
	{
		/// <summary>
		/// A single manager shared by the whole process; the first caller's base name and assembly
		/// decide which resources every later call reads.
		/// </summary>
		private static ResourceManager m_resourceManager;

		/// <summary>
		/// This private constructor prevents the class from being instantiated.
		/// </summary>
		private ResourceSingleton()
		{
		}

		/// <summary>
		/// Sets the resource manager
		/// </summary>
		/// <param name="resourceManager"></param>
		public static void SetInstance(ResourceManager resourceManager)
		{
			// Replaces any manager created earlier, so later lookups from every caller use this
			// one.
			m_resourceManager = resourceManager;
		}

		/// <summary>
		/// This function returns an instance or reference to the resource manager.
		/// </summary>
		/// <param name="resourceSource">The source that the resource is coming from.</param>
		/// <returns>The resource manager for this resource request.</returns>
		public static ResourceManager GetInstance(string resourceSource)
		{
			// Once created, resourceSource is ignored on later calls, even when a different name
			// is passed.
			if(m_resourceManager == null)
			{
				m_resourceManager = new ResourceManager(resourceSource, Assembly.GetExecutingAssembly());
			}
			return m_resourceManager;
		}

		/// <summary>
		/// This function returns an instance or reference to the resource manager.
		/// </summary>
		/// <param name="resourceSource">The source that the resource is coming from.</param>
		/// <param name="targetAssembly">The Assembly that the resource is contained in.</param>
		/// <returns>The resource manager for this resource request.</returns>
		public static ResourceManager GetInstance(string resourceSource, Assembly targetAssembly)
		{
			if(m_resourceManager == null)
			{
				// targetAssembly only has an effect if no manager exists yet.
				m_resourceManager = new ResourceManager(resourceSource, targetAssembly);
			}
			return m_resourceManager;
		}

		/// <summary>
		/// Function that returns a string resource object.
		/// </summary>
		/// <param name="resourceSource">The source that the resource is coming from.</param>
		/// <param name="resourceName">The name of the resource to return.</param>
		/// <returns>String Resource Object</returns>
		public static string GetString(string resourceSource, string resourceName)
		{
			// Looks up the current UI culture, so results change with the thread's culture; a
			// missing name returns null.
			return GetInstance(resourceSource).GetString(resourceName, CultureInfo.CurrentUICulture);
		}

		/// <summary>
		/// Function that returns a Icon resource object.
		/// </summary>
		/// <param name="resourceSource">The source that the resource is coming from.</param>
		/// <param name="resourceName">The name of the resource to return.</param>
		/// <returns>Icon Resource Object</returns>
		public static Icon GetIcon(string resourceSource, string resourceName)
		{
			// The cast throws InvalidCastException if the resource is not an Icon; a missing name
			// gives null.
			return(Icon)GetInstance(resourceSource).GetObject (resourceName, CultureInfo.CurrentUICulture);
		}

		/// <summary>
		/// Function that returns a image resource object.
		/// </summary>
		/// <param name="resourceSource">The source that the resource is coming from.</param>
		/// <param name="resourceName">The name of the resource to return.</param>
		/// <returns>Image Resource Object</returns>
		public static Image GetImage(string resourceSource, string resourceName)
		{
			// The cast throws if the stored object is not an Image.
			return(Image)GetInstance(resourceSource).GetObject(resourceName, CultureInfo.CurrentUICulture);
		}
	}
}
