/*
 * Simple data holders: one pairs two strings, Guid and Title, both empty by default; the other,
 * serializable, stores a version's three parts as strings.
 */
using System;

namespace SimEnvConnEngine
{
    public class CameraDefinition
    {
        public string Guid = String.Empty;
        public string Title = String.Empty;

        public CameraDefinition() { }

        /// <summary>
        /// reference becomes Guid and selection becomes Title.
        /// </summary>
        public CameraDefinition(string reference, string selection)
        {
            this.Guid = reference;
            this.Title = selection;
        }
    }
    [Serializable]
    public class FCRVersion
    {
        public string Major;
        public string Minor;
        public string Build;

        public FCRVersion(string major, string minor, string build)
        {
            this.Major = major;
            this.Minor = minor;
            this.Build = build;
        }
    }

   
}
