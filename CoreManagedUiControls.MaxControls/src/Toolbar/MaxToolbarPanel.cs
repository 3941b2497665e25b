using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CoreManagedUiControls.MaxControls.Toolbar
{
    /// <summary>
    /// Resizable panel for MaxLibrary to use.
    /// </summary>
    class MaxToolbarPanel : Panel
    {
        /// <summary>
        /// This method is used to measure the space required by the child elements
        /// </summary>
        /// <param name="availableSize">The available size that this element can give to child elements. Infinity can be
        /// specified as a value to indicate that the element will size to whatever content is available.</param>
        /// <returns>The size that this element determines it needs during layout, based on its calculations of child
        /// element sizes.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            Size desiredSize = new System.Windows.Size();

            //Measure each child
            foreach (UIElement child in InternalChildren)
            {
                child.Measure(availableSize);
                desiredSize.Height = Math.Max(child.DesiredSize.Height, desiredSize.Height);
                desiredSize.Width += child.DesiredSize.Width;
            }


            //If the items don't fit... we need to resize...
            if (availableSize.Width < desiredSize.Width)
            {
                // Shrink ratio applied to every child; 300 available over 600 desired gives 0.5,
                // so a 100-wide child is measured at 50.
                double aspect = availableSize.Width / desiredSize.Width;

                // A zero available width would give a zero ratio, so a small floor keeps children
                // from being measured at nothing.
                if (aspect <= 0)
                {
                    aspect = 0.01;
                }

                // Width borrowed to lift earlier children up to the 40 minimum, repaid by
                // shrinking the children after them.
                double extraWidthFromPrevItem = 0;

                //Measure each child
                foreach (UIElement child in InternalChildren)
                {
                    Size childSize = child.DesiredSize;
                    childSize.Width = childSize.Width * aspect;

                    // Only a child wider than the debt can pay it all; otherwise it is pinned at
                    // 40 and the debt grows.
                    if (childSize.Width > extraWidthFromPrevItem)
                    {
                        childSize.Width = childSize.Width - extraWidthFromPrevItem;
                        if (childSize.Width < 40)
                        {
                            extraWidthFromPrevItem = 40 - childSize.Width;
                            childSize.Width = 40;
                        }
                        else
                        {
                            extraWidthFromPrevItem = 0;
                        }
                    }
                    else
                    {
                        // Example: debt 10 and a scaled width of 8 leave this child at 40 and the
                        // debt at 42.
                        extraWidthFromPrevItem = extraWidthFromPrevItem + (40 - childSize.Width);
                        childSize.Width = 40;
                    }

                    child.Measure(childSize);
                }


                //Adjust the desired size
                desiredSize.Width *= aspect;
            }

            return desiredSize;
        }


        /// <summary>
        /// This method is used to position and size child elements in a parent element
        /// </summary>
        /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
        /// <returns>The actual size that is used after the element is arranged in layout.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            double curX = 0;//0 – original starting x value
            double curY = 0;//0 - original starting y value

            Size childSize = finalSize;

            foreach (UIElement child in InternalChildren)
            {
                // Children are laid left to right at their measured widths and share the full
                // final height.
                childSize.Width = child.DesiredSize.Width;

                child.Arrange(new Rect(new Point(curX, curY), childSize));
                curX += child.DesiredSize.Width;
            }

            return finalSize;
        }
    }
}
