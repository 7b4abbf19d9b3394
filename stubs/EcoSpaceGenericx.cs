// Stand-in for the EcoSpaceGenericx assembly (the EcoSpace that runs an application's model), which
// can't be had here. A model is plain XML, <Model><Class Name="..."/>...</Model>; nothing is compiled
// into the temp folder and no objects are kept, and sign-in is not rebuilt: the credentials are only kept.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Eco.Handles;

namespace EcoSpaceGenericx
{
    public class ModelLayer
    {
        public List<string> ClassNames = new List<string>();
    }

    public class RunningModelEcoSpaceBase : EcoSpace
    {
        internal static string UserName { get; private set; }
        internal static string Password { get; private set; }

        public ModelLayer ModelLayer { get; private set; }

        public static void SetUserCredentials(string user, string password)
        {
            UserName = user;
            Password = password;
        }

        public static ModelLayer GetModelLayerForACApplicationVersion(string modlr, string directoryForTempAss)
        {
            ModelLayer layer = new ModelLayer();
            layer.ClassNames.AddRange(XDocument.Parse(modlr).Root.Elements("Class").Select(c => (string)c.Attribute("Name")));
            return layer;
        }

        public static RunningModelEcoSpaceBase PrototypeRunGetNewRunningModelEcoSpace_Typed(string checksum, ModelLayer modelLayer, string directoryForTempAss, StringBuilder errors, ref bool error, string dbid)
        {
            if (modelLayer.ClassNames.Count == 0)
            {
                errors.AppendLine("The model of " + dbid + " has no classes.");
                error = true;
            }
            return new RunningModelEcoSpaceBase { ModelLayer = modelLayer };
        }

        public void Init()
        {
            // Nothing to set up: this stand-in keeps no objects.
        }
    }
}
