/*
 * Reports a warning when the value of Avalonia's Application.ApplicationLifetime property is
 * explicitly cast to the lifetime interface or to a type implementing it. At compilation start the
 * analyzer resolves the Application type, the lifetime interface and the property once. It then
 * hands these symbols to a callback that runs for each conversion. Each explicit conversion is
 * checked in turn: try casts are skipped unless null-suppressed, a conditional access is
 * unwrapped, and both the operand and the target type must match the resolved symbols.
 */
using System;
using System.Collections.Immutable;

using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Diagnostics;
using Microsoft.CodeAnalysis.Operations;

namespace Avalonia.Analyzers
{
    [DiagnosticAnalyzer (LanguageNames.CSharp)]
    public sealed class ApplicationLifetimeAnalyzer : DiagnosticAnalyzer
    {
        static readonly DiagnosticDescriptor s_castRule = new DiagnosticDescriptor (
            id: "AVA2003",
            title: "ApplicationLifetime is cast without a type check",
            messageFormat: "ApplicationLifetime is cast to '{0}' without a type check. " +
                           "The lifetime may be null (designer previewer, unit tests, setup without a " +
                           "lifetime) or of another type (mobile, browser). Use pattern matching and handle the other cases.",
            category: "Usage",
            defaultSeverity: DiagnosticSeverity.Warning,
            isEnabledByDefault: true);

        public override ImmutableArray<DiagnosticDescriptor> SupportedDiagnostics {
            get { return ImmutableArray.Create (s_castRule); }
        }

        public override void Initialize (AnalysisContext context)
        {
            // Generated code is neither analyzed nor reported on.
            context.ConfigureGeneratedCodeAnalysis (GeneratedCodeAnalysisFlags.None);
            // Callbacks may run in parallel; they only read the symbols captured at compilation
            // start.
            context.EnableConcurrentExecution ();

            context.RegisterCompilationStartAction (start => {
                INamedTypeSymbol? application = start.Compilation.GetTypeByMetadataName ("Avalonia.Application");
                INamedTypeSymbol? lifetime = start.Compilation.GetTypeByMetadataName ("Avalonia.Controls.ApplicationLifetimes.IApplicationLifetime");

                // Compilations that do not reference these Avalonia types register no action, so
                // nothing is analyzed there.
                if (application is null || lifetime is null)
                    return;

                IPropertySymbol? lifetimeProperty = FindProperty (application, "ApplicationLifetime");
                if (lifetimeProperty is null)
                    return;

                start.RegisterOperationAction (c => AnalyzeConversion (c, lifetime, lifetimeProperty),
                    OperationKind.Conversion);
            });
        }

        /// <summary>
        /// Example: "(IFooLifetime)app.ApplicationLifetime", where IFooLifetime extends the
        /// lifetime interface, is reported, while assigning the property to an IApplicationLifetime
        /// variable is implicit and ignored.
        /// </summary>
        static void AnalyzeConversion (OperationAnalysisContext context, INamedTypeSymbol lifetime,
                                       IPropertySymbol lifetimeProperty)
        {
            IConversionOperation conversion = (IConversionOperation)context.Operation;

            if (conversion.Conversion.IsImplicit || conversion.Type is not ITypeSymbol targetType)
                return;

            // A try cast ("as") followed by an obvious null check is the expected pattern. Only complain about
            // those when the result is then dereferenced unconditionally (the "!" null suppression), which is
            // what this analyzer exists for.
            if (conversion.IsTryCast && ! IsNullSuppressed (conversion.Syntax))
                return;

            IOperation operand = conversion.Operand;
            // For "app?.ApplicationLifetime" the operand is a conditional access, and its
            // WhenNotNull branch holds the property reference to compare.
            if (operand is IConditionalAccessOperation conditionalAccess)
                operand = conditionalAccess.WhenNotNull;

            if (operand is not IPropertyReferenceOperation propertyReference ||
                !SymbolEqualityComparer.Default.Equals (propertyReference.Property, lifetimeProperty))
                return;

            // Targets that neither are nor implement the lifetime interface are not reported.
            if (!IsLifetimeType (targetType, lifetime))
                return;

            context.ReportDiagnostic (Diagnostic.Create (s_castRule,
                conversion.Syntax.GetLocation (),
                targetType.ToDisplayString (SymbolDisplayFormat.MinimallyQualifiedFormat)));
        }

        /// <summary>
        /// Returns the first property with this name declared on the type itself, or null when
        /// there is none.
        /// </summary>
        static IPropertySymbol? FindProperty (INamedTypeSymbol type, string name)
        {
            foreach (ISymbol member in type.GetMembers (name))
            {
                if (member is IPropertySymbol property)
                    return property;
            }

            return null;
        }

        static bool IsLifetimeType (ITypeSymbol type, INamedTypeSymbol lifetime)
        {
            if (SymbolEqualityComparer.Default.Equals (type, lifetime))
                return true;

            // AllInterfaces includes interfaces inherited through base types and other interfaces,
            // so indirect implementation also counts.
            foreach (INamedTypeSymbol @interface in type.AllInterfaces)
            {
                if (SymbolEqualityComparer.Default.Equals (@interface, lifetime))
                    return true;
            }

            return false;
        }

        static bool IsNullSuppressed (SyntaxNode syntax)
        {
            // skip redundant parentheses
            SyntaxNode? node = syntax.Parent;
            // Climbing past parentheses lets "(x as T)!" match, because the as-expression's parent
            // is the parenthesized expression and that expression's parent is the suppression.
            while (node is ParenthesizedExpressionSyntax)
                node = node.Parent;

            return node.IsKind (SyntaxKind.SuppressNullableWarningExpression);
        }
    }
}
