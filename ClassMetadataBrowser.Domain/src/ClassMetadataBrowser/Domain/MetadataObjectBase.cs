/*
 * Wraps Visual Studio code-model elements as metadata objects. CreateCode picks a subclass from
 * the MetadataObjectType and fills in the navigator, name and type. It then stores the EnvDTE
 * element, whose subclass hook reads the access level and attribute count, and last copies the
 * project name when the element has one. Each subclass expects its element to be the matching
 * EnvDTE kind (class, function, event, interface, property, enum, struct or delegate) and reports
 * itself to an IMetadataVisitor through Accept. Navigate forwards to the navigator given at
 * creation.
 */
using System;
using EnvDTE;
using ClassMetadataBrowser.Domain.Metadata;


namespace ClassMetadataBrowser.Domain
{
    /// <summary>
    /// Values are set explicitly, so reordering members does not change the number each one stands
    /// for.
    /// </summary>
    public enum MetadataObjectType
    {
        Class = 1,
        Method = 2,
        Property = 3,
        Interface = 4,
        Enum = 5,
        EnumItem = 6,
        Delegate = 7,
        Event = 9,
        Struct = 10,
        Uknown = 11
    }

    public abstract class MetadataObjectBase
    {
        private EnvDTE.CodeElement _element = null;
        private INavigateToCodeElement _navigator = null;

        /// <summary>
        /// Stores the element before running the subclass hook, so Element is already set while the
        /// hook reads access and attributes.
        /// </summary>
        protected void SetCodeElement(CodeElement element){
            _element = element;
            CodeElementSet(element);
        }

        /// <summary>
        /// Subclasses cast the element to their own EnvDTE kind and fill the access flags and
        /// AttributesCount from it.
        /// </summary>
        protected abstract void CodeElementSet(EnvDTE.CodeElement element);
    

        /// <summary>
        /// The three flags are exclusive, and public access leaves all three false.
        /// vsCMAccessProject (internal, Friend) and vsCMAccessAssemblyOrFamily set IsInternal,
        /// while vsCMAccessProjectOrProtected counts as protected.
        /// </summary>
        protected void SetAccess(vsCMAccess access){
            IsPrivate = access == vsCMAccess.vsCMAccessPrivate;
            IsInternal = access == vsCMAccess.vsCMAccessProject || access == vsCMAccess.vsCMAccessAssemblyOrFamily;
            IsProptected = access == vsCMAccess.vsCMAccessProtected || access == vsCMAccess.vsCMAccessProjectOrProtected;
        }

        public abstract void Accept(IMetadataVisitor visitor);

        public EnvDTE.CodeElement Element{
            get {return _element;}
        }

        public string ProjectName{get;set;}

        /// <summary>
        /// Set by the subclass hook; it is 0 when the element's Attributes collection is null.
        /// </summary>
        public int AttributesCount{get; protected set;}

        public string Name{get;set;}

        public bool IsPrivate{get; private set;}

        public bool IsProptected{get;private set;}

        public bool IsInternal{get;private set;}

        public MetadataObjectType Type{get;set;}

        /// <summary>
        /// CreateCode does not set this, so it stays null until a caller assigns it.
        /// </summary>
        public string ContainingFilePath{get;set;}

        /// <summary>
        /// Factory for the metadata objects built here. Example: type Method with a CodeFunction
        /// element yields a MethodMetadata. Its IsPrivate is true when the function's Access is
        /// vsCMAccessPrivate, and its ProjectName is taken from the containing project.
        /// </summary>
        public static MetadataObjectBase CreateCode(MetadataObjectType type,CodeElement codeElement,string name,INavigateToCodeElement navigator){
            MetadataObjectBase metadataElement = null;
            switch (type)
            {
                case MetadataObjectType.Class :  metadataElement = new ClassMetadata();  break;
                case MetadataObjectType.Delegate : metadataElement = new DelegateMetadata(); break;
                case MetadataObjectType.Enum : metadataElement = new EnumMetdata();break;
                case MetadataObjectType.Event : metadataElement = new EventMetadata();break;
                case MetadataObjectType.Interface : metadataElement = new InterfaceMetdata(); break;
                case MetadataObjectType.Method : metadataElement = new MethodMetadata(); break;
                case MetadataObjectType.Property : metadataElement = new PropertyMetadata(); break;
                case MetadataObjectType.Struct : metadataElement = new StructMetadata(); break;
                // Uknown is rejected with ApplicationException before any object is built.
                case MetadataObjectType.Uknown : throw new ApplicationException("Uknown type is passed");
            }

            metadataElement._navigator = navigator;
            metadataElement.Name = name;
            metadataElement.Type = type;

            // Runs after name and type are set. The subclass hook casts codeElement, so it must be
            // of the kind that matches type.
            metadataElement.SetCodeElement(codeElement);

            // Elements outside a project item, or whose item has no containing project, leave
            // ProjectName null.
            if (codeElement.ProjectItem != null && codeElement.ProjectItem.ContainingProject != null){
                metadataElement.ProjectName = codeElement.ProjectItem.ContainingProject.Name;
            }

            return metadataElement;
        }

        /// <summary>
        /// Uses the navigator given to CreateCode, so the object must have been built by CreateCode
        /// before this is called.
        /// </summary>
        public void Navigate(){
            _navigator.Navigate(this);
        }


    }


    namespace Metadata{

        public class ClassMetadata : MetadataObjectBase{
       

            protected override void CodeElementSet(EnvDTE.CodeElement element)
            {
                // The as-cast yields null for an element that is not a CodeClass, and reading
                // Access then throws NullReferenceException. The same holds for each subclass
                // below with its own EnvDTE kind.
                EnvDTE.CodeClass codeClass = element as EnvDTE.CodeClass;
                SetAccess(codeClass.Access);
                AttributesCount = codeClass.Attributes == null ? 0 : codeClass.Attributes.Count;
            }

       
            /// <summary>
            /// Here this is typed ClassMetadata, which selects the Visit(ClassMetadata) overload;
            /// every subclass repeats this body for the same reason.
            /// </summary>
            public override void Accept(IMetadataVisitor visitor)
            {
                visitor.Visit(this);
            }
        }

        public class MethodMetadata : MetadataObjectBase{
            protected override void CodeElementSet(EnvDTE.CodeElement element)
            {
                EnvDTE.CodeFunction code = element as EnvDTE.CodeFunction;
                SetAccess(code.Access);
                AttributesCount = code.Attributes == null ? 0 : code.Attributes.Count;
            }

            public override void Accept(IMetadataVisitor visitor)
            {
                visitor.Visit(this);
            }
        }

         public  class EventMetadata : MetadataObjectBase{

            protected override void CodeElementSet(EnvDTE.CodeElement element)
            {
                // CodeEvent comes from EnvDTE80, unlike the other element kinds here, which come
                // from EnvDTE.
                EnvDTE80.CodeEvent codeEvent = element as EnvDTE80.CodeEvent;
                SetAccess(codeEvent.Access);
                AttributesCount = codeEvent.Attributes == null ? 0 : codeEvent.Attributes.Count; 
            }

            public override void Accept(IMetadataVisitor visitor)
            {
                visitor.Visit(this);
            }
         }

         public class InterfaceMetdata : MetadataObjectBase{

            protected override void CodeElementSet(EnvDTE.CodeElement element)
            {
                EnvDTE.CodeInterface codeInterface = element as EnvDTE.CodeInterface;
                SetAccess(codeInterface.Access);
                AttributesCount = codeInterface.Attributes == null ? 0 :codeInterface.Attributes.Count;
            }

            public override void Accept(IMetadataVisitor visitor)
            {                
                visitor.Visit(this);
            }

         }

         public class PropertyMetadata : MetadataObjectBase{

            protected override void CodeElementSet(EnvDTE.CodeElement element)
            {
                EnvDTE.CodeProperty property = element as EnvDTE.CodeProperty;
                SetAccess(property.Access);
                AttributesCount = property.Attributes == null ? 0 : property.Attributes.Count;
            }

             public override void Accept(IMetadataVisitor visitor)
            {
                visitor.Visit(this);
            }
         }

         public class EnumMetdata : MetadataObjectBase{
            

            protected override void CodeElementSet(EnvDTE.CodeElement element)
            {
                EnvDTE.CodeEnum codeEnum = element as EnvDTE.CodeEnum;
                SetAccess(codeEnum.Access);
                AttributesCount = codeEnum.Attributes == null ? 0 : codeEnum.Attributes.Count;
            }

             public override void Accept(IMetadataVisitor visitor)
            {
                visitor.Visit(this);
            }
         }

         public class StructMetadata : MetadataObjectBase{

            protected override void CodeElementSet(EnvDTE.CodeElement element)
            {
                EnvDTE.CodeStruct codeStruct = element as EnvDTE.CodeStruct;
                SetAccess(codeStruct.Access);
                AttributesCount = codeStruct.Attributes == null ? 0 : codeStruct.Attributes.Count;
            }

            public override void Accept(IMetadataVisitor visitor)
            {
                visitor.Visit(this);
            }
         }


         public class DelegateMetadata : MetadataObjectBase{
            protected override void CodeElementSet(EnvDTE.CodeElement element)
            {
                EnvDTE.CodeDelegate codeDelegate = element as EnvDTE.CodeDelegate;
                SetAccess(codeDelegate.Access);
                AttributesCount = codeDelegate.Attributes == null ? 0 :codeDelegate.Attributes.Count;
            }

            public override void Accept(IMetadataVisitor visitor)
            {
                visitor.Visit(this);
            }
         }
    }
}
