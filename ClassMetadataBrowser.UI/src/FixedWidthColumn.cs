using System.Windows;
using System.Windows.Controls;

namespace ClassMetadataBrowser.UI
{
    /// <summary>
    /// This class provides a column for the GridView contol wherre it is possible to specify a fixed width
    /// </summary>
    public class FixedWidthColumn : GridViewColumn
    {
        /// <summary>
        /// Gets or sets FixedWidth.
        /// </summary>
        public double FixedWidth
        {
            get => (double)this.GetValue(FixedWidthProperty);

            set => this.SetValue(FixedWidthProperty, value);
        }

        /// <summary>
        /// The identifier for the FixedWidth dependency property.
        /// </summary>
        public static readonly DependencyProperty FixedWidthProperty = DependencyProperty.Register(
                                        "FixedWidth",
                                        typeof(double),
                                        typeof(FixedWidthColumn),
                                        new FrameworkPropertyMetadata(double.NaN, OnFixedWidthChanged));

        /// <summary>
        /// Handles changes to the Fixed Width
        /// </summary>
        /// <param name="o">The Dependency Object Param</param>
        /// <param name="e">The dependency property changed event</param>
        private static void OnFixedWidthChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // Re-coercing Width makes a new FixedWidth take effect at once.
            var column = (FixedWidthColumn)o;
            column.CoerceValue(WidthProperty);
        }

        /// <summary>
        /// Any Width the user drags or sets is replaced by FixedWidth, which pins this column's
        /// size.
        /// </summary>
        private static object OnCoerceWidth(DependencyObject o, object baseValue)
        {
            var column = (FixedWidthColumn)o;
            return column.FixedWidth;
        }

        /// <summary>
        /// Initializes static members of the <see cref="FixedWidthColumn"/> class.
        /// </summary>
        static FixedWidthColumn()
        {
            // Width coercion is overridden only for this subclass; plain GridViewColumns still
            // resize normally.
            WidthProperty.OverrideMetadata(typeof(FixedWidthColumn), new FrameworkPropertyMetadata(null, OnCoerceWidth));
        }
    }
}
