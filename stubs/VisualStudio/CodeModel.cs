// Part of the stand-in for Visual Studio (see Program.cs): the code model of a C# file, built from
// Roslyn's syntax tree, with the elements the add-in lists: namespaces, classes, structs,
// interfaces, enums, delegates, methods and constructors, properties and events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EnvDTE;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace VisualStudio
{
    // Visual Studio's code elements answer both CodeElement and the interface of their kind.
    public interface INamespaceElement : CodeElement { }
    public interface IClassElement : CodeElement, CodeClass { }
    public interface IStructElement : CodeElement, CodeStruct { }
    public interface IInterfaceElement : CodeElement, CodeInterface { }
    public interface IEnumElement : CodeElement, CodeEnum { }
    public interface IDelegateElement : CodeElement, CodeDelegate { }
    public interface IFunctionElement : CodeElement, CodeFunction { }
    public interface IPropertyElement : CodeElement, CodeProperty { }
    public interface IEventElement : CodeElement, EnvDTE80.CodeEvent { }

    public class FileCodeModel
    {
        private readonly List<CodeElementModel> _elements;

        public FileCodeModel(ProjectItem item)
        {
            // The model is parsed from the file on disk each time it is built, so unsaved editor
            // text is not seen, unlike Visual Studio, whose code model follows the open document.
            var root = CSharpSyntaxTree.ParseText(File.ReadAllText(item.FullPath)).GetRoot();
            _elements = CodeElementModel.Members(root, null, item).ToList();
        }

        public Items CodeElements
        {
            get { return new Items(null, _elements); }
        }
    }

    public class CodeElementModel
    {
        private readonly List<CodeElementModel> _children;

        private CodeElementModel(SyntaxNode node, SyntaxToken identifier, string prefix, ProjectItem item, vsCMElement kind, Type elementInterface)
        {
            Kind = kind;
            Interface = elementInterface;
            Name = identifier.ValueText;
            FullName = prefix == null ? Name : prefix + "." + Name;
            ProjectItem = item;
            var position = node.SyntaxTree.GetLineSpan(node.Span).StartLinePosition;
            StartPoint = new TextPointModel(position.Line + 1, position.Character + 1, node.SpanStart + 1);
            var member = node as MemberDeclarationSyntax;
            Access = member != null ? AccessOf(member) : vsCMAccess.vsCMAccessPublic;
            // Each attribute reaches the add-in as a CodeElement whose calls are looked up by name
            // on Roslyn's AttributeSyntax, unlike Visual Studio, which gives CodeAttribute objects
            // with their own Name and Value.
            Attributes = new Items(typeof(CodeElement), member != null ? member.AttributeLists.SelectMany(l => l.Attributes).ToList() : new List<AttributeSyntax>());
            _children = Members(node, FullName, item).ToList();
        }

        /// <summary>The interface the add-in sees this element through.</summary>
        public Type Interface { get; private set; }

        public vsCMElement Kind { get; private set; }

        public string Name { get; private set; }

        public string FullName { get; private set; }

        public ProjectItem ProjectItem { get; private set; }

        public TextPointModel StartPoint { get; private set; }

        public vsCMAccess Access { get; private set; }

        public Items Attributes { get; private set; }

        public Items Children
        {
            get { return new Items(null, _children); }
        }

        /// <summary>
        /// The elements declared directly in a compilation unit, namespace or type.
        /// </summary>
        public static IEnumerable<CodeElementModel> Members(SyntaxNode parent, string prefix, ProjectItem item)
        {
            // Only the kinds below give elements, and fields, enum members and using directives
            // give none in this stub, unlike Visual Studio, whose code model lists fields and enum
            // members as variables and using directives as imports.
            foreach (var node in parent.ChildNodes())
            {
                var ns = node as BaseNamespaceDeclarationSyntax;
                var type = node as BaseTypeDeclarationSyntax;
                if (ns != null)
                    yield return new CodeElementModel(ns, SyntaxFactory.Identifier(ns.Name.ToString()), prefix, item, vsCMElement.vsCMElementNamespace, typeof(INamespaceElement));
                else if (node is ClassDeclarationSyntax)
                    yield return new CodeElementModel(node, type.Identifier, prefix, item, vsCMElement.vsCMElementClass, typeof(IClassElement));
                else if (node is StructDeclarationSyntax)
                    yield return new CodeElementModel(node, type.Identifier, prefix, item, vsCMElement.vsCMElementStruct, typeof(IStructElement));
                else if (node is InterfaceDeclarationSyntax)
                    yield return new CodeElementModel(node, type.Identifier, prefix, item, vsCMElement.vsCMElementInterface, typeof(IInterfaceElement));
                else if (node is EnumDeclarationSyntax)
                    yield return new CodeElementModel(node, type.Identifier, prefix, item, vsCMElement.vsCMElementEnum, typeof(IEnumElement));
                else if (node is DelegateDeclarationSyntax)
                    yield return new CodeElementModel(node, ((DelegateDeclarationSyntax)node).Identifier, prefix, item, vsCMElement.vsCMElementDelegate, typeof(IDelegateElement));
                else if (node is MethodDeclarationSyntax)
                    yield return new CodeElementModel(node, ((MethodDeclarationSyntax)node).Identifier, prefix, item, vsCMElement.vsCMElementFunction, typeof(IFunctionElement));
                else if (node is ConstructorDeclarationSyntax)
                    yield return new CodeElementModel(node, ((ConstructorDeclarationSyntax)node).Identifier, prefix, item, vsCMElement.vsCMElementFunction, typeof(IFunctionElement));
                else if (node is PropertyDeclarationSyntax)
                    yield return new CodeElementModel(node, ((PropertyDeclarationSyntax)node).Identifier, prefix, item, vsCMElement.vsCMElementProperty, typeof(IPropertyElement));
                else if (node is EventDeclarationSyntax)
                    yield return new CodeElementModel(node, ((EventDeclarationSyntax)node).Identifier, prefix, item, vsCMElement.vsCMElementEvent, typeof(IEventElement));
                else if (node is EventFieldDeclarationSyntax)
                    foreach (var variable in ((EventFieldDeclarationSyntax)node).Declaration.Variables)
                        yield return new CodeElementModel(node, variable.Identifier, prefix, item, vsCMElement.vsCMElementEvent, typeof(IEventElement));
            }
        }

        /// <summary>
        /// Access as Visual Studio gives it; with no modifier, top-level types are internal,
        /// interface members public, and other members and nested types private.
        /// </summary>
        private static vsCMAccess AccessOf(MemberDeclarationSyntax member)
        {
            var modifiers = member.Modifiers.Select(m => m.Kind()).ToList();
            bool isPublic = modifiers.Contains(SyntaxKind.PublicKeyword);
            bool isPrivate = modifiers.Contains(SyntaxKind.PrivateKeyword);
            bool isProtected = modifiers.Contains(SyntaxKind.ProtectedKeyword);
            bool isInternal = modifiers.Contains(SyntaxKind.InternalKeyword);
            if (isPublic)
                return vsCMAccess.vsCMAccessPublic;
            if (isProtected && isInternal)
                return vsCMAccess.vsCMAccessProjectOrProtected;
            if (isPrivate && isProtected)
                return vsCMAccess.vsCMAccessAssemblyOrFamily;
            if (isProtected)
                return vsCMAccess.vsCMAccessProtected;
            if (isInternal)
                return vsCMAccess.vsCMAccessProject;
            if (isPrivate)
                return vsCMAccess.vsCMAccessPrivate;
            if (member.Parent is InterfaceDeclarationSyntax)
                return vsCMAccess.vsCMAccessPublic;
            if (member is BaseTypeDeclarationSyntax || member is DelegateDeclarationSyntax)
                return member.Parent is TypeDeclarationSyntax ? vsCMAccess.vsCMAccessPrivate : vsCMAccess.vsCMAccessProject;
            return vsCMAccess.vsCMAccessPrivate;
        }
    }

    public class TextPointModel
    {
        public TextPointModel(int line, int lineCharOffset, int absoluteCharOffset)
        {
            Line = line;
            LineCharOffset = lineCharOffset;
            AbsoluteCharOffset = absoluteCharOffset;
        }

        public int Line { get; private set; }

        public int LineCharOffset { get; private set; }

        public int AbsoluteCharOffset { get; private set; }
    }
}
