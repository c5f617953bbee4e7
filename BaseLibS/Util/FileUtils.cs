using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace BaseLibS.Util{
	public static partial class FileUtils{
		/// <summary>
		/// Loads the assemblies matching the patterns in the folder of the program and creates an
		/// instance of every non-abstract class implementing T that has a parameterless constructor.
		/// With onlyActive, instances that have an IsActive property answering false are passed over.
		/// An assembly that fails to load is skipped.
		/// </summary>
		public static T[] GetPlugins<T>(string[] patterns, bool onlyActive){
			Assembly main = Assembly.GetEntryAssembly() ?? typeof(FileUtils).Assembly;
			string folder = Path.GetDirectoryName(main.Location);
			if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)){
				folder = Path.GetDirectoryName(typeof(FileUtils).Assembly.Location);
			}
			List<string> files = new List<string>();
			foreach (string pattern in patterns){
				foreach (string file in Directory.GetFiles(folder, pattern)){
					if (!files.Contains(file)){
						files.Add(file);
					}
				}
			}
			List<T> result = new List<T>();
			foreach (string file in files){
				Type[] types;
				try{
					types = Assembly.LoadFrom(file).GetTypes();
				} catch (ReflectionTypeLoadException e){
					types = e.Types.Where(t => t != null).ToArray();
				} catch (Exception){
					continue;
				}
				foreach (Type type in types){
					if (type.IsAbstract || type.IsInterface || !typeof(T).IsAssignableFrom(type) ||
						type.ContainsGenericParameters || type.GetConstructor(Type.EmptyTypes) == null){
						continue;
					}
					T instance;
					try{
						instance = (T) Activator.CreateInstance(type);
					} catch (Exception){
						continue;
					}
					if (onlyActive && !IsActive(instance)){
						continue;
					}
					result.Add(instance);
				}
			}
			return result.ToArray();
		}

		private static bool IsActive(object instance){
			PropertyInfo p = instance.GetType().GetProperty("IsActive", typeof(bool));
			if (p == null){
				return true;
			}
			try{
				return (bool) p.GetValue(instance, null);
			} catch (Exception){
				return false;
			}
		}

		/// <summary>The items that are of type T, in their order.</summary>
		public static T[] GetPluginsOfType<T>(this IEnumerable<object> items){
			return items.OfType<T>().ToArray();
		}
	}
}
