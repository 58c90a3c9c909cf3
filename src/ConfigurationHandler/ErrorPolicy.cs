using System;
using System.Text;
using System.Xml;
using System.Reflection;
using System.IO;

namespace Gartatia.EnterpriseErrorHandler.ConfigurationHandler
{
    /// <summary>
    /// This class represents a policy for handling a particular class of exception
    /// </summary>
    class ErrorPolicy : iErrorPolicy
    {

        #region Member Fields
        #region internal data Members
        /// <summary>
        /// The type of the exception(!) that will trigger this particular policy
        /// </summary>
        private Type cTriggerException = null;

        /// <summary>
        /// This is the object that converts the error information into a format suitable for its destination
        /// </summary>
        iErrorFormatter Formatter = null;

        /// <summary>
        /// The object containing the logic for what to actually do with the formatted output
        /// </summary>
        iErrorHandler Handler = null;
        #endregion

        
        #endregion

        #region Constructors/Cleanup

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorPolicy"/> class.
        /// </summary>
        private ErrorPolicy()
        {
            
            //Nothing to do here 
        }

        /// <summary>
        /// Initializes a new instance of the ErrorPolicy Polcy class.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public ErrorPolicy(XmlReader reader)
        {
            // ObjectType is reused in turn for the trigger exception, the formatter and the
            // handler type named in the policy.
            Type ObjectType=null;
            int AttributeCount = 0;
            
            //getthe exception first of all
            reader.Read();
            // After the first Read the reader is expected to be on the <add> element, whose
            // Exception attribute names the trigger type.
            reader.MoveToAttribute("Exception");

            //resolve the type named by the Exception attribute
            ObjectType = System.Type.GetType(reader.Value);
            
            //check that this type is actually descended from Exception
            if (typeof(Exception).IsAssignableFrom(ObjectType))
            {
                // Type.GetType returns null for a name it cannot resolve, and
                // IsAssignableFrom(null) is false. So an unknown or non-exception type leaves
                // cTriggerException null.
                cTriggerException = ObjectType;
            }

            //Formatter data
            reader.Read();
            // MoveToContent skips whitespace and comments so the reader lands on the formatter
            // element.
            reader.MoveToContent();
            reader.MoveToAttribute("type");

            ObjectType = System.Type.GetType(reader.Value);

            // The formatter is built only when the type implements iErrorFormatter. Otherwise
            // Formatter stays null and ApplyInternalHandlerTo throws.
            if (typeof(iErrorFormatter).IsAssignableFrom(ObjectType))
            {
                //create a new instance of this type designated as Type<iErrorFormatter>)                
                this.Formatter = (iErrorFormatter)ObjectType.GetConstructor(System.Type.EmptyTypes).Invoke(null);
                
                //iterate through other attributes and use reflection to setup relevant attributes
                reader.MoveToFirstAttribute();
                // Every attribute except "type" is treated as a public settable property of the
                // same name. For example, an attribute X="1" calls set_X("1"). If an attribute
                // names no such property, GetProperty returns null and construction throws.
                for (AttributeCount = 0; AttributeCount < reader.AttributeCount; AttributeCount++)
                {
                    object[] ParameterArray = new object[1];
                    // Attribute values are always passed as strings, so configurable properties
                    // must take a string.
                    ParameterArray[0] = reader.Value;

                    if (reader.LocalName != "type")
                    {                        
                        ObjectType.GetProperty(reader.LocalName).GetSetMethod().Invoke(Formatter, ParameterArray);
                    }
                    // This advances before the count check so each attribute is visited once.
                    reader.MoveToNextAttribute();
                }
            }
            //Handle data
            reader.Skip();
            // Skip moves past the whole formatter element, including its children. MoveToContent
            // then lands on the handler element.
            reader.MoveToContent();
            reader.MoveToAttribute("type");

            ObjectType = System.Type.GetType(reader.Value);

            // As with the formatter, Handler stays null unless the type implements iErrorHandler.
            if (typeof(iErrorHandler).IsAssignableFrom(ObjectType))
            {
                //create a new instance of this type designated as type Object
                Type[] ConstructorParameterTypes = new Type[1];
                object[] ConstructorParameters = new object[1];
                // Handlers must expose a public constructor taking exactly
                // ErrorWriterConstructorArgs. ErrorHandlerBase follows that shape.
                ConstructorParameterTypes[0] = typeof(ErrorWriterConstructorArgs);
                ConstructorParameters[0] = new ErrorWriterConstructorArgs();
                

                this.Handler = (iErrorHandler)ObjectType.GetConstructor(ConstructorParameterTypes).Invoke(ConstructorParameters);
                //iterate through other attributes and use reflection to setup relevant attributes
                reader.MoveToFirstAttribute();
                // This uses the same attribute-to-property mapping as the formatter, applied to
                // the handler instance.
                for (AttributeCount = 0; AttributeCount < reader.AttributeCount; AttributeCount++)
                {
                    object[] ParameterArray = new object[1];
                    ParameterArray[0] = reader.Value;

                    if (reader.LocalName != "type")
                    {
                        //get setmethod passing in checked high-level interface (allows runtime adaptability to derived classes)     
                        ObjectType.GetProperty(reader.LocalName).GetSetMethod().Invoke(Handler, ParameterArray);
                    }
                    reader.MoveToNextAttribute();
                }
            }
        }
        #endregion


        #region iErrorPolicy Members

        /// <summary>
        /// Gets the type of the trigger exception.
        /// </summary>
        /// <returns></returns>
        public Type GetTriggerExceptionType()
        {
            // This is null when the Exception attribute did not resolve to an exception type.
            return cTriggerException;
        }

        /// <summary>
        /// Invokes the specific formatter and handler objects to handle this specific exception
        /// </summary>
        /// <param name="Error">The exception to handle.</param>
        public void  ApplyInternalHandlerTo(Exception Error)
        {
            // Both checks catch a policy whose configured formatter or handler type did not
            // resolve.
            if (this.Formatter == null)
            {
               throw new InvalidOperationException("Invalid Error Policy Settings");
            }
            if (Handler == null)
            {
                throw new InvalidOperationException("Invalid Error Policy Settings");
            }
            
            // The formatter's output is buffered in memory. The buffer starts at 4096 characters
            // and grows as needed.
            StringBuilder FormatterStore =new StringBuilder(ErrorManager.MEMORY_STORE_DEFAULT_SIZE);

            ErrorFormatterArgs FormatterArgs = new ErrorFormatterArgs();
            FormatterArgs.Ex = Error;
            FormatterArgs.OutStream = new StringWriter(FormatterStore);

            //invoke the formatter
            Formatter.FormatException(FormatterArgs);
            
            //invoke the error handler
            ErrorHandlerArgs HandlerArgs = new ErrorHandlerArgs();
            HandlerArgs.Ex = Error;
            // The handler gets a fresh reader over the complete text, so formatting must finish
            // before handling starts.
            HandlerArgs.FormattedStream = new StringReader(FormatterStore.ToString());
            Handler.doErrorProcessing(HandlerArgs);
        }

        #endregion
    }
}
