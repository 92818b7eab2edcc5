// Stand-in for the control library's UIElement (base assembly), written from its callers.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    /// <summary>
    /// A rectangle of a control's surface with child elements; LayoutChildElements has each
    /// element place its children through its PositionChildElements override, top down.
    /// </summary>
    public abstract class UIElement
    {
        private UIElement parent;

        /// <summary>
        /// The children; set to null to have ChildElements start a new collection.
        /// </summary>
        protected UIElementsCollection childElementsCollection;

        protected UIElement(UIElement parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// The control the element belongs to, the one its top element names.
        /// </summary>
        public virtual Control Control
        {
            get { return this.parent != null ? this.parent.Control : null; }
        }

        /// <summary>
        /// The top element, the one covering the control.
        /// </summary>
        public UIElement ControlElement
        {
            get { return this.parent != null ? this.parent.ControlElement : this; }
        }

        public Rectangle Rect { get; set; }

        /// <summary>
        /// The area inside the borders; the stand-in draws no borders, so it is the whole Rect.
        /// </summary>
        public Rectangle RectInsideBorders
        {
            get { return this.Rect; }
        }

        public UIElementsCollection ChildElements
        {
            get
            {
                if (this.childElementsCollection == null)
                    this.childElementsCollection = new UIElementsCollection();
                return this.childElementsCollection;
            }
        }

        /// <summary>
        /// The nearest enclosing element of the given type, or null.
        /// </summary>
        public UIElement GetAncestor(Type type)
        {
            for (UIElement element = this.parent; element != null; element = element.parent)
                if (type.IsInstanceOfType(element))
                    return element;
            return null;
        }

        /// <summary>
        /// Takes the first element of the given type out of an old child collection for reuse, or
        /// returns null. With exactType false, a derived type matches too.
        /// </summary>
        public static UIElement ExtractExistingElement(UIElementsCollection elements, Type type, bool exactType)
        {
            if (elements == null)
                return null;

            foreach (UIElement element in elements)
                if (exactType ? element.GetType() == type : type.IsInstanceOfType(element))
                {
                    elements.Remove(element);
                    return element;
                }
            return null;
        }

        /// <summary>
        /// Positions this element's children, then theirs.
        /// </summary>
        public void LayoutChildElements()
        {
            this.PositionChildElements();
            foreach (UIElement child in this.ChildElements)
                child.LayoutChildElements();
        }

        protected virtual void PositionChildElements()
        {
        }

        protected virtual bool ClipChildren
        {
            get { return false; }
        }

        protected virtual void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
        {
        }

        protected virtual void DrawBackColor(ref UIElementDrawParams drawParams)
        {
        }

        protected virtual void DrawImageBackground(ref UIElementDrawParams drawParams)
        {
        }
    }
}
