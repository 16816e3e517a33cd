/*
 * WebView subclass exposing three delegate-typed bindable properties: refresh, go back and a
 * can-go-back query. Their default binding mode is OneWayToSource, so values flow from the view to
 * the bound source. Whatever assigns a delegate to one of these properties on the view has it
 * pushed into the bound view-model property, which can then call it.
 */
using System;
using Xamarin.Forms;

namespace ElsaRel.MarkupExtensions
{
    public class WebViewExtension : WebView
    {
        /// <summary>
        /// Private static field reached only through the CLR wrappers below. The registered name
        /// must match the wrapper name for bindings by name to resolve.
        /// </summary>
        static readonly BindableProperty RefreshCommandProperty = BindableProperty.Create(
            nameof(RefreshCommand), typeof(Action), typeof(WebViewExtension),
            defaultValue: null, defaultBindingMode: BindingMode.OneWayToSource);

        static readonly BindableProperty GoBackCommandProperty = BindableProperty.Create(
            nameof(GoBackCommand), typeof(Action), typeof(WebViewExtension),
            defaultValue: null, defaultBindingMode: BindingMode.OneWayToSource);

        static readonly BindableProperty CanGoBackFunctionProperty = BindableProperty.Create(
            nameof(CanGoBackFunction), typeof(Func<bool>), typeof(WebViewExtension),
            defaultValue: null, defaultBindingMode: BindingMode.OneWayToSource);

        /// <summary>
        /// Null until something assigns a delegate, so callers must check for null before invoking
        /// it.
        /// </summary>
        public Action RefreshCommand
        {
            get => (Action)GetValue(RefreshCommandProperty);
            set => SetValue(RefreshCommandProperty, value);
        }

        public Action GoBackCommand
        {
            get => (Action)GetValue(GoBackCommandProperty);
            set => SetValue(GoBackCommandProperty, value);
        }

        /// <summary>
        /// Returns null until assigned, so callers must check for null before asking whether the
        /// view can go back.
        /// </summary>
        public Func<bool> CanGoBackFunction
        {
            get => (Func<bool>)GetValue(CanGoBackFunctionProperty);
            set => SetValue(CanGoBackFunctionProperty, value);
        }
    }
}
