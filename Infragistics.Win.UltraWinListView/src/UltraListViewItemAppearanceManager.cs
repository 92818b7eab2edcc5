/*
 * Resolves how list view items and subitems look by merging a chain of appearance sources into one
 * AppearanceData, and lays out item elements inside a container element. Resolution works on a
 * requestedProps bit mask: the defaults in this code clear each bit they fill, and later checks
 * treat a bit still set as unresolved, so earlier phases of ResolveItemAppearanceByPhase take
 * priority and later ones only fill gaps, ending with ultimate defaults. The item and subitem
 * helpers fix the order of phases and hide some bits from certain phases, restoring them before
 * the general and control phases run. The container element rebuilds its child item elements on
 * each positioning pass, reusing old elements where it can. It places them in a grid for iconic
 * views or in rows and columns for list and details views, starting from the first item visible at
 * the current scroll position.
 */
using System;
using Infragistics.Win;


namespace Infragistics.Win.UltraWinListView
{
    /// <summary>
    /// Class resoponsible for resolving the component's appearances.
    /// </summary>
    internal class UltraListViewItemAppearanceManager
    {
        /// <summary>
        /// Owning control; supplies the view style, item settings, column and view appearances, and
        /// the control appearance consulted by the phases below.
        /// </summary>
        private UltraListView listView = null;


        internal UltraListViewItemAppearanceManager(UltraListView listView)
		{
			this.listView = listView;
		}

        /// <summary>
        /// Reads the four state properties from the item and forwards them. Through the overload
        /// below the context is ItemArea, which is not one of the contexts that runs the hot
        /// tracking, active or selected phases in the helper.
        /// </summary>
        internal void ResolveItemAppearance(UltraListViewItem item, ref AppearanceData appData, ref AppearancePropFlags requestedProps)
		{
            bool isInEditMode = item.IsInEditMode;
			bool isHotTracking = item.IsHotTracking;
		    bool isActive = item.IsActive;
			bool isSelected = item.IsSelected;

			this.ResolveItemAppearance( item,
									    ref appData,
									    ref requestedProps,
                                        isInEditMode,
									    isHotTracking,
									    isActive,
									    isSelected );
		}

        /// <summary>
        /// Packs the four booleans into an ItemStates mask. The ternaries use 0 for a false flag,
        /// so each OR is a no-op when its condition is false; for example, active and selected
        /// gives Active | Selected.
        /// </summary>
        internal void ResolveItemAppearance(UltraListViewItem item, ref AppearanceData appData, ref AppearancePropFlags requestedProps, bool isInEditMode, bool isHotTracking, bool isActive, bool isSelected)
        {
            // Initialize local ItemState enum.
            //
            ItemStates itemState = ItemStates.None;
            itemState |= isInEditMode ? ItemStates.InEditMode : 0;
            itemState |= isHotTracking ? ItemStates.HotTracking : 0;
            itemState |= isActive ? ItemStates.Active : 0;
            itemState |= isSelected ? ItemStates.Selected : 0;

            this.ResolveItemAppearanceHelper(item, ref appData, ref requestedProps, itemState, ItemAppearanceResolutionContext.ItemArea);
        }

        /// <summary>
        /// Resolves an item's appearance in a fixed order: state appearances (only in the Image,
        /// TextArea and EmbeddableEditor contexts), then the item's own appearance, then the main
        /// column appearance, then general settings, the control appearance and defaults. A bit
        /// supplied by an earlier step is not requested again from a later one.
        /// </summary>
        internal void ResolveItemAppearanceHelper(UltraListViewItem item, ref AppearanceData appData, ref AppearancePropFlags requestedProps, ItemStates itemState, ItemAppearanceResolutionContext context)
        {
            // Determine the item's states.
            //
            bool isHotTracking = (itemState & ItemStates.HotTracking) == ItemStates.HotTracking;
            bool isActive = (itemState & ItemStates.Active) == ItemStates.Active;
            bool isSelected = (itemState & ItemStates.Selected) == ItemStates.Selected;
            // Records whether the caller asked for these two raw flag bits. They are hidden from
            // the state, item and column phases and restored only for the general pass, so only
            // the general settings, control or default phases can supply them.
            bool hasSelectedImage = (requestedProps & (AppearancePropFlags)0x2000000L) == (AppearancePropFlags)0x2000000L;
            bool hasBackgroundImage = (requestedProps & (AppearancePropFlags)0x8L) == (AppearancePropFlags)0x8L;

            // Clear out these appearance property flags; we'll set them back before resolving the general appearance.
            //
            requestedProps &= ~(AppearancePropFlags)0x2000000L;
            requestedProps &= ~(AppearancePropFlags)0x8L;

            // Only these contexts observe the state-specific appearances.
            //
            bool observingStateSpecificAppearances = (context == ItemAppearanceResolutionContext.Image) || (context == ItemAppearanceResolutionContext.TextArea) || (context == ItemAppearanceResolutionContext.EmbeddableEditor);

            // Resolve each state appearance if there is one.
            //
            if (observingStateSpecificAppearances)
            {
                // The order matters: hot tracking runs first, so a property it supplies is no
                // longer requested when the active and selected appearances are merged. A
                // hot-tracked selected item therefore takes ForeColor from hot tracking when both
                // define it.
                if (isHotTracking)
                {
                    this.ResolveItemAppearanceByPhase(item, ref appData, ref requestedProps, ItemAppearanceResolutionPhase.HotTracking, itemState);
                }

                if (isActive)
                {
                    this.ResolveItemAppearanceByPhase(item, ref appData, ref requestedProps, ItemAppearanceResolutionPhase.Active, itemState);
                }

                if (isSelected)
                {
                    this.ResolveItemAppearanceByPhase(item, ref appData, ref requestedProps, ItemAppearanceResolutionPhase.Selected, itemState);
                }
            }

            // Resolve the rest of the properties.
            //
            this.ResolveItemAppearanceByPhase(item, ref appData, ref requestedProps, ItemAppearanceResolutionPhase.ItemIndividual, itemState);            
            // Runs after ItemIndividual, so the item's own appearance wins over the main column's
            // ItemAppearance for any property both set.
            this.ResolveItemAppearanceByPhase(item, ref appData, ref requestedProps, ItemAppearanceResolutionPhase.Column, itemState);

            // Add back the appearance properties that were maintained by the caller.
            //
            if (hasSelectedImage)
                requestedProps |= (AppearancePropFlags)0x2000000L;
            if (hasBackgroundImage)
                requestedProps |= (AppearancePropFlags)0x8L;

            // Passing true lets the Final phase fill anything still requested with built-in
            // defaults.
            this.ResolveGeneralItemAppearance(item, ref appData, ref requestedProps, true);
        }        

        /// <summary>
        /// Resolves a subitem's appearance: its own appearance first, then state-specific ForeColor
        /// from the owning item, then the item's individual appearance, the column's
        /// SubItemAppearance, and finally the general subitem, general item, control and default
        /// phases.
        /// </summary>
        internal void ResolveSubItemAppearanceHelper(UltraListViewSubItem subItem, ref AppearanceData appData, ref AppearancePropFlags requestedProps, ItemStates itemState, ItemAppearanceResolutionContext context)
        {            
            // Same hide-and-restore treatment as in the item helper: these two bits stay hidden
            // until the general pass at the end.
            bool hasSelectedImage = (requestedProps & (AppearancePropFlags)0x2000000L) == (AppearancePropFlags)0x2000000L;
            bool hasBackgroundImage = (requestedProps & (AppearancePropFlags)0x8L) == (AppearancePropFlags)0x8L;

            // Clear out these appearance property flags; we'll set them back before resolving the general appearance.
            //
            requestedProps &= ~(AppearancePropFlags)0x2000000L;
            requestedProps &= ~(AppearancePropFlags)0x8L;

            // Resolve SubItem appearance first.  This appearance contributes control's BorderStyle, text/image layout and other properties.
            //
            if (subItem.HasAppearance && subItem.Appearance.HavePropertiesBeenSet(requestedProps))
                subItem.Appearance.MergeData(ref appData, ref requestedProps);


            // Now that we got required properties out of SubItem appearance, let's look at Item appearance.
            // The SubItem doesn't take the Item's image.
            //
            bool hasImage = (requestedProps & AppearancePropFlags.Image) == AppearancePropFlags.Image;
            // Image is withheld while the owning item's appearances are merged, so an item image
            // never reaches the subitem; it is restored before the column phase.
            if (hasImage)
                requestedProps &= ~AppearancePropFlags.Image;


            UltraListViewItem item = subItem.Item;
            // State-specific colors apply only when the item has some state and the view style
            // allows subitems to show it (Tiles, or Details with full row select).
            bool observeStateSpecificAppearances = itemState != ItemStates.None && ShouldSubItemsObserveStateSpecificAppearances(item);
            
            if (observeStateSpecificAppearances)
            {                
                // Only ForeColor is requested from the state appearances, through a local copy of
                // the flag, so the state phases cannot contribute any other property to a subitem.
                if ((requestedProps & AppearancePropFlags.ForeColor) == AppearancePropFlags.ForeColor)
                {
                    AppearancePropFlags foreColorProp = AppearancePropFlags.ForeColor;

                    if ((itemState & ItemStates.HotTracking) == ItemStates.HotTracking)
                        this.ResolveItemAppearanceByPhase(item, ref appData, ref foreColorProp, ItemAppearanceResolutionPhase.HotTracking, itemState);

                    // Each later state phase runs only while ForeColor is still requested in the
                    // local copy, so the first of hot tracking, active and selected to supply it
                    // wins.
                    if (foreColorProp == AppearancePropFlags.ForeColor && (itemState & ItemStates.Active) == ItemStates.Active)
                        this.ResolveItemAppearanceByPhase(item, ref appData, ref foreColorProp, ItemAppearanceResolutionPhase.Active, itemState);

                    if (foreColorProp == AppearancePropFlags.ForeColor && (itemState & ItemStates.Selected) == ItemStates.Selected)
                        this.ResolveItemAppearanceByPhase(item, ref appData, ref foreColorProp, ItemAppearanceResolutionPhase.Selected, itemState);

                    // If a state phase supplied ForeColor, it is dropped from the request;
                    // otherwise it stays requested and can still come from later phases.
                    if (foreColorProp != AppearancePropFlags.ForeColor)
                        requestedProps &= ~AppearancePropFlags.ForeColor;
                }

                if ((requestedProps & AppearancePropFlags.BackColor) == AppearancePropFlags.BackColor)
                {
                    // With state-specific appearances in effect, BackColor is set to Transparent
                    // directly and removed from the request, so no later phase assigns a subitem
                    // back color.
                    appData.BackColor = System.Drawing.Color.Transparent;
                    requestedProps &= ~AppearancePropFlags.BackColor;
                }
            }


            // Only the background bits the caller actually requested, so restoring them later adds
            // nothing new to the request.
            AppearancePropFlags subItemBackgroundProps = BackgroundProperties & requestedProps;
            // Full row select is considered only for the EmbeddableEditor context.
            bool fullRowSelect = context == ItemAppearanceResolutionContext.EmbeddableEditor && this.listView.ItemSettingsResolved.FullRowSelect;

            if (fullRowSelect)
            {
                // In full row select without state-specific appearances, the item's individual
                // appearance is kept from supplying the subitem's background; the bits return
                // before the column phase.
                if (!observeStateSpecificAppearances)
                    requestedProps &= ~subItemBackgroundProps;
            }


            // The owning item is passed, not the subitem, so this phase merges the item's own
            // Appearance into the subitem's data.
            ResolveItemAppearanceByPhase(item, ref appData, ref requestedProps, ItemAppearanceResolutionPhase.ItemIndividual, itemState);


            if (fullRowSelect && !observeStateSpecificAppearances)
                requestedProps |= subItemBackgroundProps;


            if (hasImage)
                requestedProps |= AppearancePropFlags.Image;

            // The subitem is passed here, so in Details or Tiles view the Column phase merges its
            // column's SubItemAppearance, which may now also supply Image.
            this.ResolveItemAppearanceByPhase(subItem, ref appData, ref requestedProps, ItemAppearanceResolutionPhase.Column, itemState);


            // Add back the appearance properties that were maintained by the caller.
            //
            if (hasSelectedImage)
                requestedProps |= (AppearancePropFlags)0x2000000L;
            if (hasBackgroundImage)
                requestedProps |= (AppearancePropFlags)0x8L;

            // Runs the subitem general phase and then falls through to the general item phases and
            // defaults.
            this.ResolveGeneralSubItemAppearance(ref appData, ref requestedProps, true);
        }


        /// <summary>
        /// Fills remaining properties from the item settings appearance, then the control
        /// appearance, then (optionally) defaults. The ItemGeneral phase ignores the item argument,
        /// which is why null is passed to it.
        /// </summary>
        internal void ResolveGeneralItemAppearance(UltraListViewItem item, ref AppearanceData appData, ref AppearancePropFlags requestedProps, bool resolveWithUltimateDefaults)
        {
            this.ResolveItemAppearanceByPhase(null, ref appData, ref requestedProps, ItemAppearanceResolutionPhase.ItemGeneral, ItemStates.None);

            // Image and image background properties are not taken from the control's appearance.
            //
            AppearancePropFlags nonControlProperties = (AppearancePropFlags)0x400007DC0L;
                                                                             
            // Only bits that are both in the mask and requested are hidden from the control phase,
            // so OR-ing them back afterwards restores exactly what was hidden and leaves the Final
            // phase to resolve them.
            nonControlProperties &= requestedProps;
            requestedProps &= ~nonControlProperties;


            // The control phase also limits itself to ApplicableControlProperties, so the control
            // appearance supplies only that subset.
            this.ResolveItemAppearanceByPhase(item, ref appData, ref requestedProps, ItemAppearanceResolutionPhase.Control, ItemStates.None);


            requestedProps |= nonControlProperties;


            // When false, requested properties no source supplied stay unresolved and their bits
            // stay set.
            if (resolveWithUltimateDefaults)
                this.ResolveItemAppearanceByPhase(item, ref appData, ref requestedProps, ItemAppearanceResolutionPhase.Final, ItemStates.None);
        }


        /// <summary>
        /// General resolution for subitems: the view's SubItemAppearance (Details or Tiles), then
        /// fixed subitem defaults, then the general item chain with no item.
        /// </summary>
        internal void ResolveGeneralSubItemAppearance(ref AppearanceData appData, ref AppearancePropFlags requestedProps, bool resolveWithUltimateDefaults)
        {
            this.ResolveItemAppearanceByPhase(null, ref appData, ref requestedProps, ItemAppearanceResolutionPhase.SubItemGeneral, ItemStates.None);

            // SubItem doesn't observe the general image.
            //
            requestedProps &= ~AppearancePropFlags.Image;


            // In Tiles view a subitem's unresolved ForeColor becomes mid gray (128, 128, 128)
            // here, before the item settings or control appearance are consulted.
            if ((requestedProps & AppearancePropFlags.ForeColor) == AppearancePropFlags.ForeColor && this.listView.View == UltraListViewStyle.Tiles)
            {
                appData.ForeColor = System.Drawing.Color.FromArgb(128, 128, 128); // gray
                requestedProps &= ~AppearancePropFlags.ForeColor;
            }


            // Subitems take an opaque ForegroundAlpha at this point, ahead of the item settings
            // and control appearances.
            if ((requestedProps & AppearancePropFlags.ForegroundAlpha) == AppearancePropFlags.ForegroundAlpha)
            {
                appData.ForegroundAlpha = Alpha.Opaque;
                requestedProps &= ~AppearancePropFlags.ForegroundAlpha;
            }


            // A null item makes the Final phase treat the data as a non-subitem that is not in
            // edit mode, so only the Tiles gray above distinguishes subitem foreground defaults.
            ResolveGeneralItemAppearance(null, ref appData, ref requestedProps, resolveWithUltimateDefaults);
        }
        
        /// <summary>
        /// Merges one appearance source, chosen by phase, into appData. Every branch first checks
        /// HavePropertiesBeenSet against the current request, so a source is skipped when it sets
        /// none of the requested properties.
        /// </summary>
        internal void ResolveItemAppearanceByPhase(UltraListViewItemBase item, ref AppearanceData appData, ref AppearancePropFlags requestedProps, ItemAppearanceResolutionPhase phase, ItemStates itemState)
        {
            // At most one of these casts succeeds; for a null item both are null and only the
            // general, control and final phases do anything.
            UltraListViewItem l_item = item as UltraListViewItem;
            UltraListViewSubItem l_subItem = item as UltraListViewSubItem;

            UltraListViewItemSettings itemSettings = this.listView.ItemSettings;
            UltraListViewStyle viewStyle = this.listView.View;

            AppearancePropFlags prop = (AppearancePropFlags)0;
            bool isInEditMode = (itemState & ItemStates.InEditMode) == ItemStates.InEditMode;
            bool isSelected = (itemState & ItemStates.Selected) == ItemStates.Selected;

            switch (phase)
            {
                // Merges the item settings' hot tracking appearance first; the system hot-track
                // color and underline are fallbacks only for properties still requested and not
                // already present in appData.
                case ItemAppearanceResolutionPhase.HotTracking:
                    if (itemSettings.HasHotTrackingAppearance && itemSettings.HotTrackingAppearance.HavePropertiesBeenSet(requestedProps))
                        itemSettings.HotTrackingAppearance.MergeData(ref appData, ref requestedProps);

                    // The fallbacks apply only to items, never subitems, and not while editing or
                    // selected, so a selected item keeps its selection colors when hot-tracked.
                    if (null != l_item && !isInEditMode && !isSelected)
                    {
                        prop = AppearancePropFlags.ForeColor;
                        if ( 0 != ( requestedProps & prop ) &&
                             !appData.HasPropertyBeenSet( prop ) )
                        {
                            appData.ForeColor = System.Drawing.SystemColors.HotTrack;
                            requestedProps = requestedProps & ~prop;
                        }

                        prop = AppearancePropFlags.FontUnderline;
                        if ( 0 != ( requestedProps & prop ) &&
                             !appData.HasPropertyBeenSet( prop ) )
                        {
                            appData.FontData.Underline = DefaultableBoolean.True;
                            requestedProps = requestedProps & ~prop;
                            break;					
                        }
                    }
                    break;

                // Merges the item settings' active appearance; there is no built-in fallback for
                // the active state.
                case ItemAppearanceResolutionPhase.Active:
                    if ( itemSettings.HasActiveAppearance && itemSettings.ActiveAppearance.HavePropertiesBeenSet( requestedProps ) )
                    {
                        itemSettings.ActiveAppearance.MergeData(ref appData, ref requestedProps);
                        break;
                    }
                    break;
            
                // After the selected appearance, a selected item not in edit mode falls back to
                // the system highlight and highlight text colors for BackColor and ForeColor.
                case ItemAppearanceResolutionPhase.Selected:
                    if (itemSettings.HasSelectedAppearance && itemSettings.SelectedAppearance.HavePropertiesBeenSet(requestedProps))
                        itemSettings.SelectedAppearance.MergeData(ref appData, ref requestedProps);


                    if ( !isInEditMode )
                    {
                        prop = AppearancePropFlags.BackColor;
                        if ( 0 != ( requestedProps & prop ) &&
                             !appData.HasPropertyBeenSet( prop ) )
                        {
                            appData.BackColor = System.Drawing.SystemColors.Highlight;
                            requestedProps = requestedProps & ~prop;
                        }

                        prop = AppearancePropFlags.ForeColor;
                        if ( 0 != ( requestedProps & prop ) &&
                             !appData.HasPropertyBeenSet( prop ) )
                        {
                            appData.ForeColor = System.Drawing.SystemColors.HighlightText;
                            requestedProps = requestedProps & ~prop;
                            break;
                        }
                    }
                    break;

                // Merges the subitem's own appearance when the argument is a subitem; for an item
                // this phase does nothing.
                case ItemAppearanceResolutionPhase.SubItemIndividual:
                    // SubItem appearances override Item appearance.
                    //
                    if ( null != l_subItem )
                        if ( l_subItem.HasAppearance && l_subItem.Appearance.HavePropertiesBeenSet( requestedProps ) )
                        {
                            l_subItem.Appearance.MergeData(ref appData, ref requestedProps);
                            break;
                        }
                    break;

                // Mirror of the subitem case: only an item's own appearance is merged; a subitem
                // argument does nothing.
                case ItemAppearanceResolutionPhase.ItemIndividual:
                    if ( null != l_item )
                        if ( l_item.HasAppearance && l_item.Appearance.HavePropertiesBeenSet( requestedProps ) )
                        {
                            l_item.Appearance.MergeData(ref appData, ref requestedProps);
                            break;
                        }
                    break;
            
                // Column appearances apply only in Details and Tiles. A subitem takes its column's
                // SubItemAppearance; an item takes the main column's ItemAppearance, but only in
                // Details view, so a Tiles item gets nothing here.
                case ItemAppearanceResolutionPhase.Column:
                    if ( viewStyle == UltraListViewStyle.Details || viewStyle == UltraListViewStyle.Tiles )
                    {
                        // Column appearances override Item appearance.
                        //
                        // SubItem::Column appearances override Item::Item appearance.
                        //
                        if ( null != l_subItem )
                        {
                            if ( l_subItem.Column.HasSubItemAppearance && l_subItem.Column.SubItemAppearance.HavePropertiesBeenSet( requestedProps ) )
                            {
                                l_subItem.Column.SubItemAppearance.MergeData(ref appData, ref requestedProps);
                                break;
                            }
                        }
                        // Items in Details view also merge in the main column's appearance.
                        //
                        else if ( null == l_subItem && ! item.IsSubItem && viewStyle == UltraListViewStyle.Details &&
                            listView.MainColumn.HasItemAppearance && listView.MainColumn.ItemAppearance.HavePropertiesBeenSet( requestedProps ) )
                        {
                            listView.MainColumn.ItemAppearance.MergeData(ref appData, ref requestedProps);
                            break;
                        }
                    }
                    break;

                // The view-level SubItemAppearance is taken from the Details or Tiles view
                // settings depending on the current view; other views contribute nothing.
                case ItemAppearanceResolutionPhase.SubItemGeneral:
                    if ( viewStyle == UltraListViewStyle.Details )
                    {
                        // View appearances override Item appearance.
                        //
                        if (this.listView.ViewSettingsDetails.HasSubItemAppearance && this.listView.ViewSettingsDetails.SubItemAppearance.HavePropertiesBeenSet(requestedProps))
                        {
                            this.listView.ViewSettingsDetails.SubItemAppearance.MergeData(ref appData, ref requestedProps);
                            break;
                        }
                    }
                    else if ( viewStyle == UltraListViewStyle.Tiles )
                    {
                        if ( this.listView.ViewSettingsTiles.HasSubItemAppearance && this.listView.ViewSettingsTiles.SubItemAppearance.HavePropertiesBeenSet( requestedProps ) )
                        {
                            this.listView.ViewSettingsTiles.SubItemAppearance.MergeData( ref appData, ref requestedProps );
                            break;
                        }
                    }
                    break;

                // Uses the control's item settings appearance, independent of the item passed in.
                case ItemAppearanceResolutionPhase.ItemGeneral:
                    // Item Settings appearance resets BorderStyle which is applied to SubItem.
                    //
                    if ( this.listView.ItemSettings.HasAppearance && this.listView.ItemSettings.Appearance.HavePropertiesBeenSet( requestedProps ) )
                    {
                        this.listView.ItemSettings.Appearance.MergeData(ref appData, ref requestedProps);
                        break;
                    }
                    break;

                // The control appearance is merged with a request narrowed to
                // ApplicableControlProperties, so it can supply only that subset.
                case ItemAppearanceResolutionPhase.Control:
                    if ( this.listView.HasAppearance && this.listView.Appearance.HavePropertiesBeenSet( requestedProps ) )
                    {
                        AppearancePropFlags controlProperties = ApplicableControlProperties;
                        AppearancePropFlags controlProps = controlProperties & requestedProps;
                        this.listView.Appearance.MergeData(ref appData, ref controlProps);
                        // Bits outside the applicable set pass through unchanged; bits inside it
                        // are replaced by what the merge left in controlProps. For example, if
                        // ForeColor and FontBold were requested and the merge leaves only
                        // FontBold, requestedProps ends with FontBold plus any non-applicable
                        // bits.
                        requestedProps = (requestedProps & ~controlProperties) | controlProps;
                        break;
                    }
                    break;

                // Last resort, filling built-in defaults for whatever is still requested.
                case ItemAppearanceResolutionPhase.Final:
                    this.ResolveItemAppearanceUltimateDefaults(item, ref appData, ref requestedProps);
                    break;
            }
        }

        /// <summary>
        /// Built-in defaults. Each property is assigned only when it is still requested and appData
        /// does not already hold it, and its bit is then cleared.
        /// </summary>
        private void ResolveItemAppearanceUltimateDefaults(UltraListViewItemBase item, ref AppearanceData appData, ref AppearancePropFlags requestedProps)
        {
            AppearancePropFlags propFlagApplied = 0;

            UltraListViewStyle viewStyle = this.listView.View;

            // False for items and for a null argument, so general resolution with no item gets
            // item defaults.
            bool subItem = item is UltraListViewSubItem;


            ItemSettingsResolved itemSettings = this.listView.ItemSettingsResolved;

            // If BackColor was requested, assign Color.Transparent.

            // BackColor
            propFlagApplied = AppearancePropFlags.BackColor;
            // Unsupplied back colors become transparent rather than a system color.
            if ( 0 != ( requestedProps & propFlagApplied ) &&
                 !appData.HasPropertyBeenSet( propFlagApplied ) )
            {
                appData.BackColor = System.Drawing.Color.Transparent;
                requestedProps = requestedProps & ~propFlagApplied;
            }

            // ForeColor
            propFlagApplied = AppearancePropFlags.ForeColor;
            if ( 0 != ( requestedProps & propFlagApplied ) &&
                 !appData.HasPropertyBeenSet( propFlagApplied ) )
            {
				// Subitems in Tiles view default to gray; all other cases use the system window
				// text color.
				if ( subItem && viewStyle == UltraListViewStyle.Tiles )
					appData.ForeColor = System.Drawing.Color.FromArgb( 128, 128, 128 ); // gray
				else
					appData.ForeColor = System.Drawing.SystemColors.WindowText;

                requestedProps = requestedProps & ~propFlagApplied;
            }

            // Border
            propFlagApplied = AppearancePropFlags.BorderColor;
            // In Thumbnails the border defaults to the control color. A separate check for an item
            // in edit mode runs afterwards and overwrites it with WindowText, so editing wins in
            // Thumbnails too.
            if ( 0 != ( requestedProps & propFlagApplied ) &&
                 !appData.HasPropertyBeenSet( propFlagApplied ) )
            {
                // In thumbnail views, we need to have the background border color so if we ever make the
                // image background color transparent, it at least shows some border.
                //
                if ( viewStyle == UltraListViewStyle.Thumbnails )
                {
                    appData.BorderColor = System.Drawing.SystemColors.Control;
                    requestedProps = requestedProps & ~propFlagApplied;
                }

                // TextBox borders must be black during edit mode.  For now, do a type check and see if it's
                // the item in edit mode.
                //
                if ( !subItem && null != item )
                {
                    UltraListViewItem itemD = item as UltraListViewItem;

                    // Only a real item in edit mode gets the WindowText border; in other views
                    // without editing the border color is left unresolved and stays requested.
                    if ( null != itemD && itemD.IsInEditMode )
                    {
                        appData.BorderColor = System.Drawing.SystemColors.WindowText;
                        requestedProps = requestedProps & ~propFlagApplied;
                    }
                }
            }

            HAlign textHAlign = HAlign.Default;

            // TextHValign
            propFlagApplied = AppearancePropFlags.TextHAlign;
            if ( 0 != ( requestedProps & propFlagApplied ) &&
                 !appData.HasPropertyBeenSet( propFlagApplied ) )
            {
				// Icons and Thumbnails center text under the image; every other view, including
				// unlisted ones, aligns left.
				switch ( viewStyle )
                {
					case UltraListViewStyle.Icons:
					case UltraListViewStyle.Thumbnails:
						textHAlign = HAlign.Center;
						break;
					default:
						textHAlign = HAlign.Left;
						break;
                }

                appData.TextHAlign = textHAlign;
                requestedProps &= ~propFlagApplied;
            }

            // TextVAlign
            propFlagApplied = AppearancePropFlags.TextVAlign;
            if ( 0 != ( requestedProps & propFlagApplied ) &&
                 !appData.HasPropertyBeenSet( propFlagApplied ) )
            {
                VAlign textVAlign = VAlign.Default;            

				// Row-style views center text vertically and iconic views put it at the bottom;
				// any other view leaves VAlign.Default while still clearing the bit.
				switch ( viewStyle )
                {
					case UltraListViewStyle.Details:
					case UltraListViewStyle.List:
					case UltraListViewStyle.Tiles:
						textVAlign = VAlign.Middle;
						break;
					case UltraListViewStyle.Icons:
					case UltraListViewStyle.Thumbnails:
						textVAlign = VAlign.Bottom;
						break;
                }

                appData.TextVAlign = textVAlign;
                requestedProps &= ~propFlagApplied;
            }

            // Image
            propFlagApplied = AppearancePropFlags.Image;
            if ( 0 != ( requestedProps & propFlagApplied ) &&
                 !appData.HasPropertyBeenSet( propFlagApplied ) )
            {
                // The default image comes from the resolved item settings and is applied for items
                // and subitems alike, when Image is still requested.
                appData.Image = itemSettings.DefaultImage;
                requestedProps = requestedProps & ~propFlagApplied;
            }
 
            // ImageHAlign
            propFlagApplied = AppearancePropFlags.ImageHAlign;
            // Images default to centered both horizontally and, below, vertically.
            if ( 0 != ( requestedProps & propFlagApplied ) &&
                 !appData.HasPropertyBeenSet( propFlagApplied ) )
            {
                appData.ImageHAlign = HAlign.Center;
                requestedProps = requestedProps & ~propFlagApplied;
            }
 
            // ImageVAlign
            propFlagApplied = AppearancePropFlags.ImageVAlign;
            if ( 0 != ( requestedProps & propFlagApplied ) &&
                 !appData.HasPropertyBeenSet( propFlagApplied ) )
            {
                appData.ImageVAlign = VAlign.Middle;
                requestedProps = requestedProps & ~propFlagApplied;
            }

            // TextTrimming
            propFlagApplied = AppearancePropFlags.TextTrimming;
            if ( 0 != ( requestedProps & propFlagApplied )
                 && !appData.HasPropertyBeenSet( propFlagApplied ) )
            {
                // Text that does not fit is trimmed per character by default.
                appData.TextTrimming = TextTrimming.Character;
                requestedProps = requestedProps & ~propFlagApplied;
            }
        }


        /// <summary>
        /// Returns the border color of the image, which in thumbnail view also includes the background separating
        /// the selection border from the border of the image.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="isSelected"></param>
        /// <returns></returns>
        internal System.Drawing.Color GetImageAreaBorderColorThumbnail(UltraListViewItem item, bool isSelected)
		{
			// For a selected item this resolves BackColor through the selection chain, so with no
			// Selected appearance it falls back to SystemColors.Highlight; unselected items always
			// get the control color.
			if (isSelected)
			{
				AppearanceData appearance = new AppearanceData();
				AppearancePropFlags requestedProps = AppearancePropFlags.BackColor;
		        ItemStates itemState = ItemStates.None;
		        itemState |= isSelected ? ItemStates.Selected : 0;

				// TextArea is used because it is one of the contexts that runs the state-specific
				// phases; ItemArea would skip the Selected phase.
				this.ResolveItemAppearanceHelper(item, ref appearance, ref requestedProps, itemState, ItemAppearanceResolutionContext.TextArea);
			    
				return appearance.BackColor;
			}
			else
				return System.Drawing.SystemColors.Control;
		}

        internal bool ShouldSubItemsObserveStateSpecificAppearances(UltraListViewItem item)
        {
            // SubItems in icons, thumbnails and list view styles never show the state. In tiles they
            // show it whenever the item has a state, in details only in fullrow mode.
            //
            UltraListViewStyle viewStyle = this.listView.View;
            // The item's current state decides whether subitems show it; the argument to
            // GetItemState is passed through as is.
            ItemStates state = item.GetItemState(true);

            switch (viewStyle)
            {
                case UltraListViewStyle.Icons:
                case UltraListViewStyle.List:
                case UltraListViewStyle.Thumbnails:

                    return false;

                case UltraListViewStyle.Tiles:

                    return state != ItemStates.None;

                case UltraListViewStyle.Details:
                    bool fullRowSelect = this.listView.ViewSettingsDetails.FullRowSelect;

                    return fullRowSelect && state != ItemStates.None;
            }

            // Reached for any view style not listed above.
            return false;
        }

        /// <summary>
        /// Replaces the element's color maps with a single entry that renders every pixel of
        /// transparentColor as transparent.
        /// </summary>
        internal static void MapImageTransparentColor(ImageUIElement imageElement, System.Drawing.Color transparentColor)
        {
            System.Drawing.Imaging.ColorMap[] colorMaps = new System.Drawing.Imaging.ColorMap[1];
            colorMaps[0] = new System.Drawing.Imaging.ColorMap();
            colorMaps[0].NewColor = System.Drawing.Color.Transparent;
            colorMaps[0].OldColor = transparentColor;
            imageElement.ColorMaps = colorMaps;
        }

		/// <summary>
		/// Sets the specified properties in the appData to Color.Transparent/GradientStyle.None
		/// respectively after checking whether the property is set in requestedProps.
		/// It also marks the corresponding flags in the requestedProps parameter to 
		/// indicate that the property has been processed since we don't want other drawing 
		/// code to draw it afresh.
		/// </summary>
		/// <param name="appearance"></param>
		/// <param name="requestedProps"></param>
		internal static void MakeBackColorTransparent(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			// If BackColor was requested, assign Color.Transparent.  If BackGradientStyle was requested, assign GradientStyle.None.

			// BackColor
			if ( 0 != ( requestedProps & AppearancePropFlags.BackColor ) )
			{
				// Unlike the default phases, this does not check whether appData already holds a
				// value; any requested BackColor or BackGradientStyle is overwritten and its bit
				// cleared.
				appearance.BackColor = System.Drawing.Color.Transparent;
				requestedProps = requestedProps & ~AppearancePropFlags.BackColor;
			}

			// BackGradientStyle
			if ( 0 != ( requestedProps & AppearancePropFlags.BackGradientStyle ) )
			{
				appearance.BackGradientStyle = GradientStyle.None;
				requestedProps = requestedProps & ~AppearancePropFlags.BackGradientStyle;
			}
		}

        #region FlagSets
            /// <summary>
            /// Fixed masks grouping properties. BackgroundProperties is used by the subitem
            /// full-row logic and by RemoveNonApplicablePropertyBits.
            /// </summary>
            internal static AppearancePropFlags BackgroundProperties
            {
                get { return (AppearancePropFlags)0x31C118001L; }
            }

            /// <summary>
            /// Mask kept by RemoveNonApplicablePropertyBits for the EmbeddableEditor context.
            /// </summary>
            internal static AppearancePropFlags ForegroundProperties
            {
                get { return (AppearancePropFlags)0x1023EA803AL; }
            }

            internal static AppearancePropFlags BorderProperties
            {
                get { return (AppearancePropFlags)0x40048004L; }
            }

            internal static AppearancePropFlags ImageBackgroundProperties
            {
                get { return (AppearancePropFlags)0x40000BC00L; }
            }

            internal static AppearancePropFlags ImageProperties
            {
                get { return (AppearancePropFlags)0xC1C0L; }
            }

			/// <summary>
			/// Returns the properties that are applicable to the component level.
			/// </summary>
			internal static AppearancePropFlags ApplicableControlProperties
			{
				// Rebuilt on each access by OR-ing the named flags with two raw bits; it limits
				// what the Control phase may take from the control appearance.
				get
				{
					AppearancePropFlags applicableProperties = 0;
					
					applicableProperties |= AppearancePropFlags.ForeColor;
					applicableProperties |= AppearancePropFlags.FontBold;
					applicableProperties |= AppearancePropFlags.ForegroundAlpha;
					applicableProperties |= (AppearancePropFlags)0x3E00008L;
					applicableProperties |= AppearancePropFlags.TextTrimming;
					applicableProperties |= (AppearancePropFlags)0x80000000L;

					return applicableProperties;
				}
			}

			/// <summary>
			/// Removes the properties from the requestedProps that are not applicable for
			/// the specified context.
			/// </summary>
			/// <param name="context"></param>
			/// <param name="requestedProps">Since this is an enum, it's passed by reference.</param>
			internal static void RemoveNonApplicablePropertyBits( ItemAppearanceResolutionContext context,
				ref AppearancePropFlags requestedProps )
			{
				// Starting from the request itself makes the final AND a no-op for contexts other
				// than EmbeddableEditor and TextArea.
				AppearancePropFlags nonApplicableFlags = requestedProps;

				switch ( context )
				{
					case ItemAppearanceResolutionContext.EmbeddableEditor:
						nonApplicableFlags = UltraListViewItemAppearanceManager.ForegroundProperties;
						break;
					case ItemAppearanceResolutionContext.TextArea:
						nonApplicableFlags = UltraListViewItemAppearanceManager.BackgroundProperties;
						break;
				}

				// EmbeddableEditor keeps only requested bits that are in ForegroundProperties and
				// TextArea keeps only those in BackgroundProperties; for example, a TextArea
				// request for ForeColor and BackColor keeps whichever of the two is in that mask.
				requestedProps = requestedProps & nonApplicableFlags;
			}

        #endregion
    }

    #region UltraListViewItemContainerUIElement
    /// <summary>
    /// Panel element for the container of item elements.
    /// </summary>
    public class UltraListViewItemContainerUIElement : UIElement
    {
        /// <summary>
        /// Cache filled on first access to ListView.
        /// </summary>
        private UltraListView listView;

        public UltraListViewItemContainerUIElement(UIElement parent)
            : base(parent)
        {
        }

        #region GroupElement

        private UltraListViewGroupUIElement GroupElement
        {
            get
            {
                return base.GetAncestor(typeof(UltraListViewGroupUIElement)) as UltraListViewGroupUIElement;
            }
        }

        #endregion GroupElement

        #region HasGroup

        private bool HasGroup
        {
            get { return null != this.Group; }
        }

        #endregion HasGroup

        #region Group

        /// <summary>
        /// Looks up the nearest group element ancestor on every access; null means the container
        /// holds the ungrouped items.
        /// </summary>
        public UltraListViewGroup Group
        {
            get
            {
                UltraListViewGroupUIElement groupUI = base.GetAncestor(typeof(UltraListViewGroupUIElement)) as UltraListViewGroupUIElement;
                if (groupUI == null)
                    return null;

                return groupUI.Group;
            }
        }
        #endregion Group

        #region ListView

        /// <summary>
        /// Casts the element's control once and caches it; if the control is not an UltraListView
        /// this stays null and the cast is retried on the next access.
        /// </summary>
        public UltraListView ListView
        {
            get
            {
                if (null == listView)
                    listView = this.Control as UltraListView;

                return listView;
            }
        }
        #endregion ListView

        #region ClipChildren

        // The container may hide itself during a scrolling operation.  Therefore, allow it
        // to clip items and subitems that lie outside of the bounds of the container.
        //
        protected override bool ClipChildren
        {
            get { return true; }
        }

        #endregion ClipChildren

        #region InitAppearance

        /// <summary>
        /// Empty override: the container adds no appearance of its own and leaves the request
        /// untouched.
        /// </summary>
        protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
        {
        }

        #endregion InitAppearance

        #region PositionChildElements

        protected override void PositionChildElements()
        {
            // The old collection is kept so the positioning passes can pull existing item elements
            // out of it for reuse instead of creating new ones.
            UIElementsCollection oldElements = base.ChildElements;
            this.childElementsCollection = null;    // we need this to force the creation of a new child elements collection

            UltraListViewStyle viewStyle = this.ListView.View;

            // Icons, Thumbnails and Tiles use the grid layout; Details, List and any other view
            // use the row or column layout.
            switch (viewStyle)
            {
                case UltraListViewStyle.Details:
                case UltraListViewStyle.List:
                default:
                    this.PositionChildElementsList(oldElements);
                    break;

                case UltraListViewStyle.Icons:
                case UltraListViewStyle.Thumbnails:
                case UltraListViewStyle.Tiles:
                    this.PositionChildElementsIconic(oldElements);
                    break;
            }
        }

        /// <summary>
        /// Lays items out in a grid of equal cells, starting at the first visible item when the
        /// container is ungrouped, and stops once the next cell would fall past the container's
        /// bounds.
        /// </summary>
        private void PositionChildElementsIconic(UIElementsCollection oldElements)
        {
            UltraListView listView = this.ListView;
            UltraListViewGroup group = this.Group;
            System.Drawing.Rectangle rectInsideBorders = this.RectInsideBorders;
            // A grouped container lays out only its group's visible items; otherwise it uses the
            // control's visible items.
            VisibleItemsCollection items = group != null ? group.VisibleItems : listView.VisibleItems;

            int startItemVisibleIndex = 0;
            int itemCount = items.Count;

            // Determine item size, sans Spacing.
            //
            ItemSettingsResolved itemSettings = this.ListView.ItemSettingsResolved;
            System.Drawing.Size itemSize = itemSettings.GetItemSizeIconic(false);
            System.Drawing.Size spacing = itemSettings.Spacing;
            // The item size includes spacing and the visual size does not. For example, an 80x90
            // item with 10x10 spacing gets a 70x80 element, offset by 5 pixels on each axis.
            System.Drawing.Size visualizedSize = itemSize - spacing;
            
            if (group != null)
            {
                listView.GroupMetrics.GetGroupSizeIconic(group, false);
            }
            else
            {
                listView.Metrics.GetContainerSizeIconic(items);
            }

            // Zero-size items cause the layout to go out of control.
            //
            ItemAlignment direction = itemSettings.Alignment;

            // Stops before creating any elements; the old elements are not added to the new
            // collection, so the container is left empty.
            if (visualizedSize.Width == 0 || visualizedSize.Height == 0)
                return;


            // Start orienting items at the origin of the item border.
            //
            System.Drawing.Point startPoint = new System.Drawing.Point(rectInsideBorders.Left, rectInsideBorders.Top);


            // Unless the left-most group is scrolled out-of-view.
            //
            if (group == null)
            {
                System.Drawing.Point scrollPosition = listView.ScrollManager.ScrollPosition;
                int scrollCoordinate = direction == ItemAlignment.TopToBottom ? scrollPosition.Y : scrollPosition.X;
                int startPointOffset = 0;

            // Finds the first item at the scroll coordinate along the layout axis and how far to
            // shift the start point. If nothing is visible, layout stops with no children.
            UltraListViewItem firstVisibleItem = listView.Metrics.GetFirstVisibleGroupOrItem(scrollCoordinate, out startPointOffset) as UltraListViewItem;
                if (firstVisibleItem != null)
                {
                    // The offset moves the start along Y for TopToBottom and along X otherwise.
                    startPoint.X += direction == ItemAlignment.TopToBottom ? 0 : startPointOffset;
                    startPoint.Y += direction == ItemAlignment.TopToBottom ? startPointOffset : 0;
                    startItemVisibleIndex = firstVisibleItem.VisibleIndex;
                }
                else
                    return;
            }


            // The cell rectangle tracks the full item size, spacing included; only the element
            // rectangle is shrunk.
            System.Drawing.Rectangle rectItem = new System.Drawing.Rectangle(startPoint, itemSize);
            for (int i = startItemVisibleIndex; i < itemCount; i++)
            {
                UltraListViewItem item = items[i];

                // Dig up from the old collection or create a brand-new one.
                //
                UltraListViewItemUIElement itemElement = UltraListViewItemContainerUIElement.ExtractExistingElement(oldElements, typeof(UltraListViewItemUIElement), true) as UltraListViewItemUIElement;
                if (itemElement == null)
                    itemElement = new UltraListViewItemUIElement(this, item);
                else
                    itemElement.Initialize(item);
                    
                // Adjust rectangle for visualization spacing.
                //
                System.Drawing.Rectangle rectItemVisual = rectItem;

                    // Half the spacing on each side centers the visual rectangle in its cell.
                    rectItemVisual.X += spacing.Width / 2;
                    rectItemVisual.Y += spacing.Height / 2;

                    rectItemVisual.Size = visualizedSize;

                itemElement.Rect = rectItemVisual;
                base.ChildElements.Add(itemElement);

                // Jog the item to the next position.
                //
                if (direction == ItemAlignment.TopToBottom)
                {
                    // Rows fill left to right and wrap when the next cell would cross the right
                    // edge. With Left 0, Right 300 and width 100, cells start at X 0, 100 and 200;
                    // after the third, 300 + 100 > 300, so the next row begins.
                    if (rectItem.Right + itemSize.Width > rectInsideBorders.Right)
                    {
                        rectItem.Y += itemSize.Height;
                        rectItem.X = startPoint.X;
                    }
                    else
                        rectItem.X += itemSize.Width;

                    // A new row starting past the bottom edge ends the layout; a row starting
                    // exactly at the bottom is still laid out.
                    if (rectItem.Y > rectInsideBorders.Bottom)
                        break;
                }
                else
                {
                    // Otherwise columns fill top to bottom and wrap to the next column, stopping
                    // once a column starts past the right edge.
                    if (rectItem.Bottom + itemSize.Height > rectInsideBorders.Bottom)
                    {
                        rectItem.Y = startPoint.Y;
                        rectItem.X += itemSize.Width;
                    }
                    else
                        rectItem.Y += itemSize.Height;

                    if (rectItem.X > rectInsideBorders.Right)
                        break;
                }
            }
        }

        /// <summary>
        /// Lays items out as one column of rows, or, for multi-column lists, as columns that wrap
        /// at the bottom edge. In the ungrouped case layout starts at the first visible item; in
        /// the grouped case whole rows above the control's visible area are skipped.
        /// </summary>
        private void PositionChildElementsList(UIElementsCollection oldElements)
        {
            UltraListView listView = this.ListView;
            UltraListViewGroup group = this.Group;
            System.Drawing.Rectangle rectInsideBorders = this.RectInsideBorders;
            System.Drawing.Rectangle rectInsideBordersControl = this.ControlElement.RectInsideBorders;

            ItemSettingsResolved listSettings = listView.ItemSettingsResolved;
            bool isDetailView = listView.View == UltraListViewStyle.Details;
            bool isMultiColumn = listSettings.IsMultiColumnList;
            VisibleItemsCollection items = group != null ? group.VisibleItems : listView.VisibleItems;
            int itemCount = items.Count;

            // Every row gets the same width, taken from the metrics for this set of items.
            int itemWidth = listView.Metrics.GetContainerSizeList(items).Width;
            System.Drawing.Point startPoint = new System.Drawing.Point(rectInsideBorders.Left, rectInsideBorders.Top);
            System.Drawing.Size itemSize = new System.Drawing.Size(itemWidth, listView.ItemMetrics.ItemHeightList);

            // With full row select, rows are widened to at least the container's inner width, so
            // they span it even when content is narrower.
            if (listSettings.FullRowSelect)
                itemSize.Width = System.Math.Max(itemSize.Width, rectInsideBorders.Width);

            System.Drawing.Point scrollPosition = listView.ScrollManager.ScrollPosition;
            int startItemVisibleIndex = 0;
            if (group == null)
            {
                int startPointOffset = 0;
                // Multi-column lists scroll horizontally and others vertically, so the matching
                // coordinate locates the first visible item.
                int scrollCoordinate = isMultiColumn ? scrollPosition.X : scrollPosition.Y;

                UltraListViewItem firstVisibleItem = listView.Metrics.GetFirstVisibleGroupOrItem(scrollCoordinate, out startPointOffset) as UltraListViewItem;
                if (firstVisibleItem != null)
                {
                    startItemVisibleIndex = firstVisibleItem.VisibleIndex;
                    if (isDetailView || !isMultiColumn)
                    {
                        // Details rows shift left by the horizontal scroll position; only
                        // single-column layouts get the vertical offset, while multi-column lists
                        // start at the container's left and top.
                        if (isDetailView)
                            startPoint.X -= scrollPosition.X;

                        startPoint.Y += startPointOffset;
                    }
                }
                else
                    return;
            }
            else
            {
                // A group may begin above the control's visible area. For example, a difference of
                // 45 with 20-pixel rows skips 45 / 20 = 2 items and moves the start down 40
                // pixels, so the first laid-out row is partly clipped.
                int topDifference = rectInsideBordersControl.Top - rectInsideBorders.Top;
                if (topDifference > 0)
                {
                    int itemsToSkip = topDifference / itemSize.Height;

                    startItemVisibleIndex += itemsToSkip;
                    // Clamps the start index to the range 0 through itemCount, so a large skip
                    // simply produces no rows.
                    startItemVisibleIndex = System.Math.Min(startItemVisibleIndex, itemCount);
                    startItemVisibleIndex = System.Math.Max(startItemVisibleIndex, 0);

                    startPoint.Y += itemsToSkip * itemSize.Height;
                }
            }

            System.Drawing.Rectangle rectItem = new System.Drawing.Rectangle(startPoint, itemSize);

            // Single column: rows stack downward and stop after a row starts below the control's
            // inner bottom edge, not the container's.
            if (!isMultiColumn)
            {
                for (int i = startItemVisibleIndex; i < itemCount; i++)
                {
                    UltraListViewItem item = items[i];

                    // Dig up from the old collection or create a brand-new one.
                    //
                    UltraListViewItemUIElement itemElement = UltraListViewItemContainerUIElement.ExtractExistingElement(oldElements, typeof(UltraListViewItemUIElement), true) as UltraListViewItemUIElement;
                    if (itemElement == null)
                        itemElement = new UltraListViewItemUIElement(this, item);
                    else
                        itemElement.Initialize(item);

                    System.Drawing.Rectangle rectItemActual = rectItem;
                        rectItemActual.Size = itemSize;
                    
                    itemElement.Rect = rectItemActual;
                    base.ChildElements.Add(itemElement);

                    rectItem.Y += itemSize.Height;
                    if (rectItem.Y > rectInsideBordersControl.Bottom)
                        break;
                }
            }
            else
            {
                // In multi-column mode each column uses the resolved list column width in place of
                // the computed row width.
                int itemSizeList = listSettings.ColumnWidthList;
                itemSize = new System.Drawing.Size(itemSizeList, itemSize.Height);

                for (int i = startItemVisibleIndex; i < itemCount; i++)
                {
                    UltraListViewItem item = items[i];

                    // Dig up from the old collection or create a brand-new one.
                    //
                    UltraListViewItemUIElement itemElement = UltraListViewItemContainerUIElement.ExtractExistingElement(oldElements, typeof(UltraListViewItemUIElement), true) as UltraListViewItemUIElement;
                    if (itemElement == null)
                        itemElement = new UltraListViewItemUIElement(this, item);
                    else
                        itemElement.Initialize(item);

                    System.Drawing.Rectangle rectItemActual = rectItem;
                        rectItemActual.Size = itemSize;

                    itemElement.Rect = rectItemActual;
                    base.ChildElements.Add(itemElement);

                    rectItem.Y += itemSize.Height;
                    // Wraps to a new column when the next row would cross the bottom edge. With
                    // Top 0, Bottom 100 and 20-pixel rows, rows start at 0, 20, 40, 60 and 80; the
                    // next would end at 120, so a new column begins.
                    if (rectItem.Y + itemSize.Height > rectInsideBorders.Bottom)
                    {
                        rectItem.Y = startPoint.Y;
                        rectItem.X += itemSizeList;
                    }

                    // Layout ends once a new column starts past the right edge.
                    if (rectItem.X > rectInsideBorders.Right)
                        break;
                }
            }
        }

        #endregion PositionChildElements

        #region DrawBackColor

        /// <summary>
        /// Empty override: the container paints no back color of its own.
        /// </summary>
        protected override void DrawBackColor(ref UIElementDrawParams drawParams)
        {
		
        }
        #endregion DrawBackColor

        #region DrawImageBackground

        /// <summary>
        /// Empty override: the container draws no background image.
        /// </summary>
        protected override void DrawImageBackground(ref UIElementDrawParams drawParams)
        {

        }
        #endregion DrawImageBackground

    }
    #endregion UltraListViewItemContainerUIElement
}
