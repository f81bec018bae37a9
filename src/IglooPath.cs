using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BelmeZa
{
    // The path of an asset in the Unity project.
    public class IglooPath
    {
        private const string RESOURCES_FOLDER = "/Resources/";

        public readonly static IglooPath SCRIPT = new IglooPath("Assets/Scripts");
        public readonly static IglooPath SCREEN_RESOLUTION_CONFIG = new IglooPath("Assets/Resources/ResolutionIglooConfig.asset");

        private readonly string m_Path;

        public IglooPath(string aPath)
        {
            m_Path = aPath;
        }

        public IglooPath Create(string aSubPath)
        {
            // No slash is trimmed, so a trailing or leading slash gives a double one.
            return new IglooPath(string.Format("{0}/{1}", m_Path, aSubPath));
        }

        public string FileName()
        {
            return Path.GetFileName(m_Path);
        }

        // Unity loads a resource by its path under the Resources folder, without the extension.
        public static T LoadResource<T>(IglooPath aPath) where T : Object
        {
            // A path without /Resources/ stays whole. For example,
            // Assets/Resources/ResolutionIglooConfig.asset gives ResolutionIglooConfig.asset, and
            // dropping the extension gives ResolutionIglooConfig.
            string[] lParts = aPath.m_Path.Split(new string[] { RESOURCES_FOLDER }, StringSplitOptions.None);
            return Resources.Load<T>(Path.ChangeExtension(lParts[lParts.Length - 1], null));
        }
    }
}
