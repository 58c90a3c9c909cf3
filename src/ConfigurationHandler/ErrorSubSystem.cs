using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;

namespace Gartatia.EnterpriseErrorHandler.ConfigurationHandler
{
    /// <summary>
    /// This class represents the configuration area in the Configuration (*.config) file.
    /// The user can therefore gain complex control over the way in which errors
    /// are handled within their enterprise architecture
    /// </summary>
    class ErrorSubSystem : ConfigurationSection
    {
        
        #region Member Fields
        #region internal data Members
        /// <summary>
        /// The list of the policies for this particular error subsystem.
        /// </summary>
        IList<iErrorPolicy> myPolicies;
        #endregion
        #endregion
        #region Constructors/Cleanup

        /// <summary>
        /// This code is invoked at the required point in time by the .net framework.
        /// It will parse the XML elements in the file in order to summon
        /// more specific classes to handle these specific elements
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="serializeCollectionKey">if set to <c>true</c> [serialize collection key].</param>
        protected override void DeserializeElement(XmlReader reader, bool serializeCollectionKey)
        {
            // The list is rebuilt from the XML each time. Elements apply in document order, so
            // "clear" and "remove" drop only policies added above them.
            myPolicies = new List<iErrorPolicy>();

            while (reader.Read())
            {
                // Skips whitespace, comments and declarations, so only real elements reach the
                // switch.
                reader.MoveToContent();
                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.LocalName)
                    {
                        case "add":
                            // ReadSubtree limits the policy to this element and its children, so
                            // one written with end tags keeps its nested handler.
                            ErrorPolicy Add = new ErrorPolicy(reader.ReadSubtree());
                            myPolicies.Add(Add);
                            continue;

                        case "clear":
                            myPolicies.Clear();
                            continue;

                        case "remove":
                            // An unresolved name gives a null type, which then removes the
                            // policies whose trigger type is also null.
                            reader.MoveToAttribute("Exception");
                            Type Removed = System.Type.GetType(reader.Value);
                            // Iterating backwards keeps RemoveAt from skipping the element that
                            // shifts into the removed slot.
                            for (int Index = myPolicies.Count - 1; Index >= 0; Index--)
                            {
                                if (myPolicies[Index].GetTriggerExceptionType() == Removed)
                                {
                                    myPolicies.RemoveAt(Index);
                                }
                            }
                            continue;

                        // Other elements, including the section element itself, are ignored.
                        default:
                            continue;
                    }
                }
            }
        }
        #endregion
        #region Public Instance Methods


        /// <summary>
        /// Invokes the relevant policies depending on the exception type.
        /// </summary>
        /// <param name="Ex">The exception to handle.</param>
        public void invokeRelevantPolicy( Exception Ex)
        {
            // Every matching policy runs, in configuration order, not just the first.
            foreach (iErrorPolicy PolicyObject in myPolicies)
            {
                // Matching compares simple names only, so same-named types from different
                // namespaces both match. Policies whose type did not resolve are skipped.
                if (PolicyObject.GetTriggerExceptionType() != null && PolicyObject.GetTriggerExceptionType().Name == Ex.GetType().Name)
                {
                    PolicyObject.ApplyInternalHandlerTo(Ex);   
                }
            }
        }

        /// <summary>
        /// Invokes the relevant policies depending on the exception type.
        /// </summary>
        /// <param name="TriggerType">The type that triggers the policy.</param>
        /// <param name="Source">The exception to handle.</param>
        public void invokeRelevantPolicy(Type TriggerType,Exception Source)
        {
            foreach (iErrorPolicy PolicyObject in myPolicies)
            {
                // Same rule as above, but the name comes from TriggerType, so a caller can run a
                // base type's policies on the original exception.
                if (PolicyObject.GetTriggerExceptionType() != null && PolicyObject.GetTriggerExceptionType().Name == TriggerType.Name)
                {
                    PolicyObject.ApplyInternalHandlerTo(Source);
                }
            }
        }

        #endregion

       
    }
}
