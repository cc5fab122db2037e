/*
 * Plain data holder of four string fields, each starting empty.
 */
using UnityEngine;

namespace DataModel{
			public class VersionModel
			{
				public string forced = string.Empty;
				public string link = string.Empty;
				public string title = string.Empty;
				public string text = string.Empty;
			}
}
