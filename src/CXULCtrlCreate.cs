/*
 * Builds Windows Forms controls from settings passed in as strings and numbers. Each Create method
 * makes one control, applies the shared font, DPI-scaled sizes, tab order and text alignment, and
 * appends it to the caller's DisposableArrayList. The control goes in alone in a CCtrlContainer,
 * or paired with a caption label in a CLabelControlContainer. Only a TITLE label is placed
 * directly: it sits inside its own CPanelTemplate and advances panel.LocationY. Fonts come from
 * static CMainXULEngine settings through the two SetFont overloads. Every Create method lets
 * CCustomException pass through, and tags any other exception's Source with a hex error ID before
 * rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using CustomTextBox;
using panel_template;
using resource_handler;
using CustomNumericUpDown;
using CustomRxTxUpdown;
using CustomListBox;
using CustomDataGrid;
using IPAddressControlLib;
using SliderSpinEdit;
using System.Resources;
using System.IO;
using common;
using custom_exception;



namespace xul_engine
{
    /// <summary>
    /// Keeps no instance state: every method reads only its arguments and the static font settings
    /// on CMainXULEngine, so one instance can build any number of controls in any order.
    /// </summary>
    public class CXULCtrlCreate
    {
        /// <summary>
        /// There is nothing to initialise, because the class has no fields.
        /// </summary>
        public CXULCtrlCreate()
        {
        }

        /// <summary>
        /// Gives a control the configured font when CMainXULEngine.FONT_FAMILY is set and FONT_SIZE
        /// is non-zero. A new Font object is created on every call.
        /// </summary>
        public void SetFont(Control ctrl)
        {
            // Both settings must be usable together: a family with size 0 still takes the
            // fallback, and so does a non-zero size with a null family.
            if (CMainXULEngine.FONT_FAMILY != null && 0F != CMainXULEngine.FONT_SIZE)
            {
                ctrl.Font = new System.Drawing.Font(CMainXULEngine.FONT_FAMILY, CMainXULEngine.FONT_SIZE);
            }
            else
            {
                // The fallback face and size are fixed here and do not depend on any setting.
                ctrl.Font = new System.Drawing.Font("Arial Unicode MS",8);
            }
        }

        /// <summary>
        /// Uses the same fallback rule as SetFont(Control), but with isTopic true it switches to a
        /// bold face. That face uses TOPIC_FONT_SIZE when the settings exist, and 12-point Arial
        /// Unicode MS otherwise. In this class only the TOPIC branch of CreateLabel passes true.
        /// </summary>
        public void SetFont(Control ctrl, bool isTopic)
        {
            if (CMainXULEngine.FONT_FAMILY != null && 0F != CMainXULEngine.FONT_SIZE)
            {
                if (isTopic == false)
                {
                    ctrl.Font = new System.Drawing.Font(CMainXULEngine.FONT_FAMILY, CMainXULEngine.FONT_SIZE);
                }
                else
                {
                    // TOPIC_FONT_SIZE itself is never tested for zero; only FONT_SIZE decides
                    // whether the configured branch is taken.
                    ctrl.Font = new System.Drawing.Font(CMainXULEngine.FONT_FAMILY, CMainXULEngine.TOPIC_FONT_SIZE, FontStyle.Bold);
                }
            }
            else
            {
                // With no usable settings, topics get 12-point bold and ordinary controls get
                // 8-point regular, both in Arial Unicode MS.
                if (isTopic == false)
                {
                    ctrl.Font = new System.Drawing.Font("Arial Unicode MS", 8);
                }
                else
                {
                    ctrl.Font = new System.Drawing.Font("Arial Unicode MS", 12, FontStyle.Bold);
                }
            }
        }    
    
        /// <summary>
        /// Builds a label in one of three ways chosen by header. TITLE is wrapped in its own panel
        /// and placed straight onto panel at the current LocationY. TOPIC and NONE are only
        /// appended to list for the caller to place. For NONE with label equal to Y, a second
        /// caption label is paired with the first. Any other header throws error 0x00000816.
        /// Strings are compared with Equals, so a null header raises NullReferenceException, which
        /// the general catch tags with 0x00000806.
        /// </summary>
        public void CreateLabel(ref CPanelTemplate panel, ref DisposableArrayList list, string header, string label, string source, string text, string fieldId, int width, int height, int labelWidth, int labelHeight, int tab, int spacer, bool isColHeader, bool isRight2Left, bool isHorizontal, string textAlign, string lblTextAlign)
        {
            try
            {               
                Label lbl = new Label();

                if (null == lbl)
                {                    
                    throw CCustomExceptionHandler.CreateException(0x00000806, GetType().ToString(), "CreateLabel",
                        System.Environment.StackTrace);                    
                }
               
                // The comparisons are exact and case-sensitive, so a lower-case "title" falls
                // through to the error branch at the end.
                if (header.Equals("TITLE"))
                {
                    // The title label sits in its own CPanelTemplate sized to the label, and that
                    // panel is added to panel directly rather than to list.
                    CPanelTemplate tempPanel = new CPanelTemplate();
                    if (null == tempPanel)
                    {                        
                        throw CCustomExceptionHandler.CreateException(0x00000805, GetType().ToString(), "CreateLabel",
                            System.Environment.StackTrace);
                    }                    

                    // The label is tagged TITLE and the wrapper panel is named TITLE, while the
                    // label itself takes fieldId as its name.
                    lbl.Tag = "TITLE";                                   
                    tempPanel.Name = "TITLE";
                    lbl.Name = fieldId;
                    lbl.Text = text;
                    lbl.BackColor = Color.FromArgb(0, 170, 240);
                    lbl.ForeColor = Color.White;

                    // The size comes from panel.Width and a fixed 30 rather than from the width
                    // and height arguments. Both values are passed through DPISize.
                    lbl.Size = new Size(common.DPI.DPISize(lbl, panel.Width, false), common.DPI.DPISize(lbl, 30, true));

                    // textAlign accepts LEFT and RIGHT. Any other value, including an empty
                    // string, centres the text both vertically and horizontally.
                    if (textAlign.Equals("LEFT"))
                    {
                        lbl.TextAlign = ContentAlignment.MiddleLeft;                        
                    }
                    else if (textAlign.Equals("RIGHT"))
                    {
                        lbl.TextAlign = ContentAlignment.MiddleRight;                        
                    }
                    else
                    {
                        lbl.TextAlign = ContentAlignment.MiddleCenter;
                    }

                    SetFont(lbl);

                    // The wrapper panel's Right2Left flag and the label's RightToLeft property
                    // both follow isRight2Left.
                    if (isRight2Left == true)
                    {
                        tempPanel.Right2Left = true;
                        lbl.RightToLeft = RightToLeft.Yes;
                    }
                    else
                    {
                        tempPanel.Right2Left = false;
                        lbl.RightToLeft = RightToLeft.No;
                    }

                    // The wrapper takes the label's already scaled size, so this line must come
                    // after the Size assignment above. The left and right anchors then let the
                    // label stretch when the wrapper widens.
                    tempPanel.Size = lbl.Size;

                    lbl.Anchor = (AnchorStyles.Left | AnchorStyles.Right) ;
                    tempPanel.Controls.Add(lbl);

                    // The wrapper is placed at the left edge at the running vertical offset kept
                    // in panel.LocationY. Its top, left and right anchors keep it pinned to the
                    // top and stretch it with the panel.
                    tempPanel.Location = new Point(0, panel.LocationY);
                    tempPanel.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
                    panel.Controls.Add(tempPanel);

                    // Moves the running offset past the title plus a 10-unit gap. For example, a
                    // label scaled to 30 high moves LocationY from 0 to 40, so the next title
                    // stacks below it. This branch is the only one that changes panel.
                    panel.LocationY += lbl.Height + 10;
                }
                else if (header.Equals("TOPIC"))
                {                                          
                    // TOPIC labels use the caller's width and height, DPI scaled, and a larger
                    // bold font. They are left in list for the caller to place.
                    lbl.Name = fieldId;
                    lbl.Tag = "TOPIC";
                    lbl.Text = text;

                    if (textAlign.Equals("LEFT"))
                    {
                        lbl.TextAlign = ContentAlignment.MiddleLeft;                        
                    }
                    else if (textAlign.Equals("RIGHT"))
                    {
                        lbl.TextAlign = ContentAlignment.MiddleRight;                        
                    }
                    else
                    {
                        lbl.TextAlign = ContentAlignment.MiddleCenter;
                    }

                    lbl.BackColor = Color.FromArgb(0, 170, 240);
                    lbl.ForeColor = Color.White;
                    lbl.Height = common.DPI.DPISize(lbl, height, true);                    
                    lbl.Width = common.DPI.DPISize(lbl, width, false);
                    SetFont(lbl, true);
                    // Only the top anchor is set, so the label keeps its width when the parent
                    // resizes.
                    lbl.Anchor = (AnchorStyles.Top) ;

                    list.Add(new CCtrlContainer(lbl));
                }
                else if (header.Equals("NONE"))
                {                    

                    // For NONE the name starts as fieldId, and text and tag are filled in only
                    // when source is RSC. For any other source the label keeps its empty default
                    // text and no tag.
                    lbl.Name = fieldId;

                    if (source.Equals("RSC"))
                    {
                        // Adds the LBL_ prefix at most once: "ABC" becomes "LBL_ABC", while
                        // "LBL_ABC" stays unchanged.
                        if (fieldId.StartsWith("LBL_") == false)
                        {
                            lbl.Name = "LBL_" + fieldId;
                        }
                        
                        lbl.Text = text;

                        // isColHeader changes only the tag, which becomes COLUMNHEADER instead of
                        // Label.
                        if (isColHeader)
                        {
                            lbl.Tag = "COLUMNHEADER";
                        }
                        else
                        {
                            lbl.Tag = "Label";
                        }                       
                    }

                    // A non-zero spacer is DPI scaled and used as the X offset, with Y at 0; a
                    // zero spacer leaves the default location. The scaled value only overwrites
                    // the local parameter.
                    if (!spacer.Equals(0))
                    {                        
                        spacer = common.DPI.DPISize(lbl, spacer, false);                        
                        lbl.Location = new Point(spacer, 0);
                    }

                    SetFont(lbl);
                    // The text colour is the system window text colour, unlike the white-on-blue
                    // TITLE and TOPIC styles.
                    lbl.ForeColor = SystemColors.WindowText;

                    
                    if (textAlign.Equals("LEFT"))
                    {
                        lbl.TextAlign = ContentAlignment.MiddleLeft;                        
                    }
                    else if (textAlign.Equals("RIGHT"))
                    {
                        lbl.TextAlign = ContentAlignment.MiddleRight;                        
                    }
                    else
                    {
                        lbl.TextAlign = ContentAlignment.MiddleCenter;
                    }

                    // Unlike most Create methods, this branch does not skip a zero width or
                    // height; both always go through DPISize.
                    lbl.TabIndex = tab;                   
                    lbl.Height = common.DPI.DPISize(lbl, height, true);                    
                    lbl.Width = common.DPI.DPISize(lbl, width, false);
                    
                    // With label Y, a separate caption label is made with the same text, sized by
                    // labelWidth and labelHeight and aligned by lblTextAlign. The two labels are
                    // added to list as one CLabelControlContainer.
                    if (label.Equals("Y"))
                    {
                        Label lblRight = new Label();
                        if (null == lblRight)
                        {                           
                            throw CCustomExceptionHandler.CreateException(0x00000806, GetType().ToString(), "CreateLabel",
                                System.Environment.StackTrace);                          
                        }
                        // The caption gets the regular font even when the field label's source is
                        // not RSC.
                        SetFont(lblRight);
                        lblRight.Text = text;
                        lblRight.Tag = "Label";
                        // The caption is always named LBL_ plus fieldId, whatever prefix rule
                        // applied to the field label above.
                        lblRight.Name = "LBL_" + fieldId;
                        
                        if (lblTextAlign.Equals("LEFT"))
                        {
                            lblRight.TextAlign = ContentAlignment.MiddleLeft;                            
                        }
                        else if (lblTextAlign.Equals("RIGHT"))
                        {
                            lblRight.TextAlign = ContentAlignment.MiddleRight;                            
                        }
                        else
                        {
                            lblRight.TextAlign = ContentAlignment.MiddleCenter;
                        }
                        // The caption size uses labelWidth and labelHeight, which are independent
                        // of the field's own width and height.
                        lblRight.Height = common.DPI.DPISize(lblRight, labelHeight, true);                        
                        lblRight.Width = common.DPI.DPISize(lblRight, labelWidth, false);
                        // The caption is passed first and the field label second. Every Create
                        // method in this class uses that order for CLabelControlContainer.
                        list.Add(new CLabelControlContainer(lblRight, lbl));
                    }
                    else
                    {
                        list.Add(new CCtrlContainer(lbl));
                    }
                }
                else
                {                   
                    // Reached for any header other than TITLE, TOPIC or NONE.
                    throw CCustomExceptionHandler.CreateException(0x00000816, GetType().ToString(), "CreateLabel", 
                        System.Environment.StackTrace);                    
                }
            }
            catch (CCustomException ex1)
            {
                // A CCustomException leaves exactly as it came, without an error ID added to
                // Source.
                throw ex1;
            }
            catch (Exception ex)
            {
                // Any other exception gets this method's error ID prefixed to Source, unless
                // CheckErrorIDExsists reports that one is already present. Convert.ToString writes
                // the int in decimal: a Source of "System.Drawing" becomes "2054|System.Drawing".
                if (!custom_exception.CCustomException.CheckErrorIDExsists(ex))
                {
                    ex.Source = Convert.ToString(0x00000806) + "|" + ex.Source;
                }
                // The tagged exception is handed to CCustomException.Rethrow, so a failure never
                // ends in a normal return.
                custom_exception.CCustomException.Rethrow(ex);
            }
        }

        /// <summary>
        /// Creates a standard Button with the shared font, text, name, tab index and alignment from
        /// lblTextAlign. It is appended alone in a CCtrlContainer; a button never gets a separate
        /// caption label.
        /// </summary>
        public void CreateButton(ref CPanelTemplate panel, ref DisposableArrayList list, string fieldId,
            bool isRight2Left, string text, int width, int height, int tab, int spacer, bool isHorizontal, string lblTextAlign)
        {
            try
            {                
                // This construction check and the one in every other Create method use the
                // method's own error ID, the same one the general catch adds to Source.
                Button btn = new Button();

                if (null == btn)
                {                   
                    throw CCustomExceptionHandler.CreateException(0x00000807, GetType().ToString(), "CreateButton",
                        System.Environment.StackTrace);                    
                }

                SetFont(btn);
                btn.Text = text;
                // The name comes straight from fieldId, with no prefix, unlike the captions other
                // methods make.
                btn.Name = fieldId;                
                btn.TabIndex = tab;
                if (lblTextAlign.Equals("LEFT"))
                {
                    btn.TextAlign = ContentAlignment.MiddleLeft;                    
                }
                else if (lblTextAlign.Equals("RIGHT"))
                {
                    btn.TextAlign = ContentAlignment.MiddleRight;                    
                }
                else
                {
                    btn.TextAlign = ContentAlignment.MiddleCenter;
                }

                // The back colour is set explicitly to the system control colour instead of being
                // inherited from the parent.
                btn.BackColor = SystemColors.Control;

                // A zero width or height keeps the Button's default size in that dimension;
                // non-zero values are DPI scaled.
                if (width != 0)
                {                   
                    btn.Width = common.DPI.DPISize(btn, width, false);
                }
                if (height != 0)
                {                   
                    btn.Height = common.DPI.DPISize(btn, height, true);
                }                
                
                // As in CreateLabel, the spacer becomes the scaled X position with Y at 0.
                if (!spacer.Equals(0))
                {                    
                    spacer = common.DPI.DPISize(btn, spacer, false);                    
                    btn.Location = new Point(spacer, 0);
                }

                list.Add(new CCtrlContainer(btn));
            }
           catch (CCustomException ex1)
            {
                throw ex1;
            }
            catch (Exception ex)
            {
                if (!custom_exception.CCustomException.CheckErrorIDExsists(ex))
                {
                    // Failures not already tagged carry 0x00000807, which appears in Source as its
                    // decimal value, 2055.
                    ex.Source = Convert.ToString(0x00000807) + "|" + ex.Source;
                }
                custom_exception.CCustomException.Rethrow(ex);
            }
        }

        /// <summary>
        /// Builds a CCustomTextBox from many settings: value type, length, decimal places, negative
        /// sign, case conversion, password character, border, multiline, read-only and enabled
        /// state. The context-menu captions are passed to LoadMenuText. An unknown type throws
        /// 0x00000817. With label Y a caption label is paired with the box; otherwise the box is
        /// added alone.
        /// </summary>
        public void CreateEditBox(ref CPanelTemplate panel, ref DisposableArrayList list, string label, string text, string fieldId, bool isRight2Left, int width, int height, int labelWidth, int labelHeight, int tab, string type,
            int length, int decimalPlaces, bool isNegative, string enabled, int spacer, bool isHorizontal,
            string cut, string copy, string paste, string delete, string undo, string lblTextAlign, bool isEditBoxBorder,
            bool isReadOnly, bool isMultiLine, bool isUpperCase, string wildChar)
        {
            try
            {
                CCustomTextBox tb = new CCustomTextBox();
                if (null == tb)
                {                    
                    throw CCustomExceptionHandler.CreateException(0x0000080A, GetType().ToString(), "CreateEditBox",
                        System.Environment.StackTrace);                    
                }
                
                // The font is set before any size is applied, so DPISize sees the control with its
                // final font.
                SetFont(tb);                
                tb.Name = fieldId;
                // A default height of 20 is set first and replaced only when height is non-zero,
                // so height 0 gives an unscaled height of 20.
                tb.Height = 20;                                
                tb.DecimalPlaces = decimalPlaces;                
                tb.TabIndex = tab;                
                // Multiline starts false and is switched on near the end only if isMultiLine is
                // true.
                tb.Multiline = false;                
                // The five caption strings are passed in the order cut, copy, paste, delete, undo.
                tb.LoadMenuText(cut, copy, paste, delete, undo);
                tb.ReadOnly = isReadOnly;
                // Convert.ToChar needs a string of exactly one character. "*" sets '*' as the
                // masking character, "**" throws FormatException, and a null wildChar throws
                // ArgumentNullException. The general catch tags both exceptions with 0x0000080A.
                if(wildChar != String.Empty)
                    tb.PasswordChar = Convert.ToChar(wildChar);
                // Y enables the box and N disables it. READONLY forces ReadOnly on even when
                // isReadOnly was false. Any other value leaves both Enabled and the earlier
                // ReadOnly setting untouched.
                if (enabled.Equals("Y"))
                {
                    tb.Enabled = true;                    
                }
                else if (enabled.Equals("READONLY"))
                {
                    tb.ReadOnly = true;                    
                }
                else if (enabled.Equals("N"))
                {
                    tb.Enabled = false;                    
                } 
                
               
                // Width and height are scaled only when non-zero. The height check runs after the
                // default of 20 was set above.
                if (width != 0)
                {                    
                    tb.Width = common.DPI.DPISize(tb, width, false);
                }
                if (height != 0)
                {                    
                    tb.Height = common.DPI.DPISize(tb, height, true);
                }                
                // A length of 0 keeps the text box's default MaxLength; a positive value caps how
                // many characters the user can enter.
                if (length != 0)
                {
                    tb.MaxLength = length;                    
                }                
                // A non-zero spacer becomes the scaled X offset with Y at 0; zero leaves the
                // location alone.
                if (spacer != 0)
                {                    
                    spacer = common.DPI.DPISize(tb, spacer, false);                    
                    tb.Location = new Point(spacer, 0);
                }                
                // The border is removed only when isEditBoxBorder is false; true leaves the
                // default border.
                if (isEditBoxBorder == false)
                {
                    tb.BorderStyle = BorderStyle.None;
                }
                // ConvertToUpperCase is written in both cases, so the argument always decides it.
                if (isUpperCase == true)
                {
                    tb.ConvertToUpperCase = true;
                }
                else
                {
                    tb.ConvertToUpperCase = false;
                }
            
                // type must be one of six exact upper-case names, each mapped to a
                // CCustomTextBox.valueTypes member. Anything else, including an empty string,
                // throws 0x00000817. Because this switch comes after all the other settings, a bad
                // type means the configured box is never added to list.
                switch (type)
                {                    
                    case "STRING":                        
                        tb.ValueType = CCustomTextBox.valueTypes._STRING;
                        break;
                    case "INT":                        
                        tb.ValueType = CCustomTextBox.valueTypes._INT;
                        break;
                    case "FLOAT":                        
                        tb.ValueType = CCustomTextBox.valueTypes._FLOAT;
                        break;
                    case "HEX":                        
                        tb.ValueType = CCustomTextBox.valueTypes._HEX;
                        break;
                    case "OCTAL":                        
                        tb.ValueType = CCustomTextBox.valueTypes._OCTAL;
                        break;
                    case "DATETIME":                        
                        tb.ValueType = CCustomTextBox.valueTypes._DATETIME;
                        break;
                    default:
                        {                            
                            throw CCustomExceptionHandler.CreateException(0x00000817, GetType().ToString(), "CreateEditBox", 
                                System.Environment.StackTrace);                            
                        }
                }                

                // When isNegative is false, IsNegativeNeeded keeps the control's own default
                // instead of being cleared.
                if (isNegative == true)
                {
                    tb.IsNegativeNeeded = true;                    
                }

                if (isMultiLine == true)
                {
                    tb.Multiline = true;                    
                }

                // Uses the same caption pattern as CreateLabel: text becomes the caption, which is
                // named LBL_ plus fieldId and sized by labelWidth and labelHeight.
                if (label.Equals("Y"))
                {
                    Label lblRight = new Label();
                    if (null == lblRight)
                    {                        
                        throw CCustomExceptionHandler.CreateException(0x00000806, GetType().ToString(), "CreateEditBox",
                            System.Environment.StackTrace);                        
                    }
                    lblRight.Text = text;
                    SetFont(lblRight);
                    lblRight.Name = "LBL_" + fieldId;
                    lblRight.Tag = "Label";
                    
                    if (lblTextAlign.Equals("LEFT"))
                    {
                        lblRight.TextAlign = ContentAlignment.MiddleLeft;                        
                    }
                    else if (lblTextAlign.Equals("RIGHT"))
                    {
                        lblRight.TextAlign = ContentAlignment.MiddleRight;                        
                    }
                    else
                    {
                        lblRight.TextAlign = ContentAlignment.MiddleCenter;
                    }
                    // The caption is scaled separately from the box, so the box and caption can
                    // have different heights.
                    lblRight.Height = common.DPI.DPISize(lblRight, labelHeight, true);                    
                    lblRight.Width = common.DPI.DPISize(lblRight, labelWidth, false);

                    list.Add(new CLabelControlContainer(lblRight, tb));
                }
                else
                {
                    list.Add(new CCtrlContainer(tb));
                }
            }
            catch (CCustomException ex1)
            {
                throw ex1;
            }
            catch (Exception ex)
            {
                if (!custom_exception.CCustomException.CheckErrorIDExsists(ex))
                {
                    ex.Source = Convert.ToString(0x0000080A) + "|" + ex.Source;
                }
                custom_exception.CCustomException.Rethrow(ex);
            }
        }

        /// <summary>
        /// Builds a CustomNumericUpDown from decimal places, input length, hexadecimal mode and
        /// whether a blank value is allowed. It is then added alone or with a caption label. There
        /// is no type validation: only HEX is recognised, and any other type leaves the control in
        /// decimal mode.
        /// </summary>
        public void CreateSpinEdit(ref CPanelTemplate panel, ref DisposableArrayList list, string label, string text, string fieldId, bool isRight2Left, int width, int height, int labelWidth, int labelHeight,
            int tab, string type, int length, int decimalPlaces, int spacer, bool isHorizontal,
             string cut, string copy, string paste, string delete, string undo, string lblTextAlign, bool isBlankAllowed)
        {
            try
            {
                // Failures not already tagged carry 0x0000080B, which is 2059 in decimal in
                // Source.
                CustomNumericUpDown.CustomNumericUpDown spinUpDown = new CustomNumericUpDown.CustomNumericUpDown();
                if (null == spinUpDown)
                {                   
                    throw CCustomExceptionHandler.CreateException(0x0000080B, GetType().ToString(), "CreateSpinEdit",
                        System.Environment.StackTrace);                    
                }
                
                SetFont(spinUpDown);
                spinUpDown.Name = fieldId;                
                spinUpDown.DecimalPlaces = decimalPlaces;                
                spinUpDown.TabIndex = tab;
                // The menu captions are loaded before sizing, in the same order as for the text
                // box.
                spinUpDown.LoadMenuText(cut, copy, paste, delete, undo);


                // A zero width or height keeps the control's default size in that dimension.
                if (width != 0)
                {
                    spinUpDown.Width = common.DPI.DPISize(spinUpDown, width, false);
                }
                if (height != 0)
                {
                    spinUpDown.Height = common.DPI.DPISize(spinUpDown, height, false);
                }
                if (length != 0)
                {
                    // length limits typed input through MaxInputLength; 0 keeps the control's
                    // default.
                    spinUpDown.MaxInputLength = length;                    
                }
                // Only the exact string HEX switches hexadecimal on; no value switches it off.
                if (type.Equals("HEX"))
                {
                    spinUpDown.Hexadecimal = true;                    
                }

                // The scaled spacer becomes the X position with Y at 0.
                if (spacer != 0)
                {                   
                    spacer = common.DPI.DPISize(spinUpDown, spacer, false);                    
                    spinUpDown.Location = new Point(spacer, 0);                    
                }

                // BlankAllowed is written in both cases, so the argument always overrides the
                // control's default.
                if (isBlankAllowed == true)
                {                    
                    spinUpDown.BlankAllowed = true;                     
                    
                }
                else
                {                    
                    spinUpDown.BlankAllowed = false;                    
                }

                if (label.Equals("Y"))
                {
                    // The caption is built exactly as in CreateEditBox, with the LBL_ prefix and
                    // the Label tag.
                    Label lblRight = new Label();
                    if (null == lblRight)
                    {                        
                        throw CCustomExceptionHandler.CreateException(0x00000806, GetType().ToString(), "CreateSpinEdit",
                            System.Environment.StackTrace);                        
                    }
                    lblRight.Text = text;
                    SetFont(lblRight);
                    lblRight.Name = "LBL_" + fieldId;
                    lblRight.Tag = "Label";
                    
                    if (lblTextAlign.Equals("LEFT"))
                    {
                        lblRight.TextAlign = ContentAlignment.MiddleLeft;                        
                    }
                    else if (lblTextAlign.Equals("RIGHT"))
                    {
                        lblRight.TextAlign = ContentAlignment.MiddleRight;                        
                    }
                    else
                    {
                        lblRight.TextAlign = ContentAlignment.MiddleCenter;
                    }
                    lblRight.Height = common.DPI.DPISize(lblRight, labelHeight, true);                    
                    lblRight.Width = common.DPI.DPISize(lblRight, labelWidth, false);
                    // The caption and the spin control go into list together as one entry.
                    list.Add(new CLabelControlContainer(lblRight, spinUpDown));
                }
                else
                {
                    list.Add(new CCtrlContainer(spinUpDown));
                }
            }
            catch (CCustomException ex1)
            {
                throw ex1;
            }
            catch (Exception ex)
            {
                if (!custom_exception.CCustomException.CheckErrorIDExsists(ex))
                {
                    ex.Source = Convert.ToString(0x0000080B) + "|" + ex.Source;
                }
                custom_exception.CCustomException.Rethrow(ex);
            }
        }

        /// <summary>
        /// Applies the same steps as CreateSpinEdit to a CustomRxTxUpdown: decimal places, menu
        /// captions, scaled size, input length, hexadecimal mode, spacer offset and blank handling,
        /// then the optional caption label. Failures not already tagged carry 0x00000822.
        /// </summary>
        public void CreateFreqEditBox(ref CPanelTemplate panel, ref DisposableArrayList list, string label, string text, string fieldId, bool isRight2Left, int width, int height, int labelWidth, int labelHeight,
            int tab, string type, int length, int decimalPlaces, int spacer, bool isHorizontal, string cut, string copy,
            string paste, string delete, string undo, string lblTextAlign, bool isBlankAllowed)
        {
            try
            {
                CustomRxTxUpdown.CustomRxTxUpdown rxtxUpDown = new CustomRxTxUpdown.CustomRxTxUpdown();
                if (null == rxtxUpDown)
                {                    
                    throw CCustomExceptionHandler.CreateException(0x00000822, GetType().ToString(), "CreateFreqEditBox",
                        System.Environment.StackTrace);                    
                }
                
                SetFont(rxtxUpDown);
                rxtxUpDown.Name = fieldId;                
                rxtxUpDown.DecimalPlaces = decimalPlaces;
                
                rxtxUpDown.TabIndex = tab;
                // The menu captions are passed in the order cut, copy, paste, delete, undo.
                rxtxUpDown.LoadMenuText(cut, copy, paste, delete, undo);


                // Width and height are scaled only when non-zero; zero keeps the control's default
                // in that dimension.
                if (width != 0)
                {
                    rxtxUpDown.Width = common.DPI.DPISize(rxtxUpDown, width, true);
                }
                if (height != 0)
                {
                    rxtxUpDown.Height = common.DPI.DPISize(rxtxUpDown, height, false);
                }
                if (length != 0)
                {
                    rxtxUpDown.MaxInputLength = length;
                }
                // Only the exact string HEX turns hexadecimal on; other values leave the control's
                // default.
                if (type.Equals("HEX"))
                {
                    rxtxUpDown.Hexadecimal = true;
                }
                // A non-zero spacer gives the scaled X offset at Y 0.
                if (spacer != 0)
                {
                    spacer = common.DPI.DPISize(rxtxUpDown, spacer, false);
                    rxtxUpDown.Location = new Point(spacer, 0);
                }
                // BlankAllowed is always written from the argument.
                if (isBlankAllowed == true)
                {
                    rxtxUpDown.BlankAllowed = true;                    
                }
                else
                {
                    rxtxUpDown.BlankAllowed = false;                    
                }

                // With label Y the caption and the control are paired; otherwise the control is
                // added alone.
                if (label.Equals("Y"))
                {
                    Label lblRight = new Label();
                    if (null == lblRight)
                    {                        
                        throw CCustomExceptionHandler.CreateException(0x00000806, GetType().ToString(),"CreateFreqEditBox", 
                            System.Environment.StackTrace);                        
                    }
                    lblRight.Text = text;
                    SetFont(lblRight);
                    lblRight.Name = "LBL_" + fieldId;
                    lblRight.Tag = "Label";
                    if (lblTextAlign.Equals("LEFT"))
                    {
                        lblRight.TextAlign = ContentAlignment.MiddleLeft;                        
                    }
                    else if (lblTextAlign.Equals("RIGHT"))
                    {
                        lblRight.TextAlign = ContentAlignment.MiddleRight;                        
                    }
                    else
                    {
                        lblRight.TextAlign = ContentAlignment.MiddleCenter;
                    }
                    lblRight.Height = common.DPI.DPISize(lblRight, labelHeight, true);                    
                    lblRight.Width = common.DPI.DPISize(lblRight, labelWidth, false);
                    list.Add(new CLabelControlContainer(lblRight, rxtxUpDown));
                }
                else
                {
                    list.Add(new CCtrlContainer(rxtxUpDown));
                }
            }
            catch (CCustomException ex1)
            {
                throw ex1;
            }
            catch (Exception ex)
            {
                if (!custom_exception.CCustomException.CheckErrorIDExsists(ex))
                {
                    ex.Source = Convert.ToString(0x00000822) + "|" + ex.Source;
                }
                custom_exception.CCustomException.Rethrow(ex);
            }
        }

        /// <summary>
        /// Creates a CCustomListBox with font, name, tab index, optional scaled size and offset,
        /// and a selection mode. It is then added alone or with a caption label. No items are
        /// filled in here.
        /// </summary>
        public void CreateListBox(ref CPanelTemplate panel, ref DisposableArrayList list, string label, string text, string fieldId, bool isRight2Left, int width, int height, int labelWidth, int labelHeight,
            int tab, int spacer, bool isHorizontal, bool isMultipleSelect, string lblTextAlign)
        {
            try
            {                
                CustomListBox.CCustomListBox listBox = new CustomListBox.CCustomListBox();
                if (null == listBox)
                {                    
                    throw CCustomExceptionHandler.CreateException(0x00000809, GetType().ToString(), "CreateListBox",
                        System.Environment.StackTrace);                    
                }
                
                SetFont(listBox);                
                listBox.Name = fieldId;                
                listBox.TabIndex = tab;


                // Zero width or height keeps the list box default for that dimension.
                if (width != 0)
                {                    
                    listBox.Width = common.DPI.DPISize(listBox, width, true);
                }
                if (height != 0)
                {                    
                    listBox.Height = common.DPI.DPISize(listBox, height, false);
                }
                if (spacer != 0)
                {
                    spacer = common.DPI.DPISize(listBox, spacer, false);                    
                    listBox.Location = new Point(spacer, 0);
                }

                // MultiExtended lets the user extend a selection with Shift and Ctrl; otherwise at
                // most one item can be selected at a time.
                if (isMultipleSelect)
                {
                    listBox.SelectionMode = SelectionMode.MultiExtended;                    
                }
                else
                {
                    listBox.SelectionMode = SelectionMode.One;                    
                }

                // The caption is named LBL_ plus fieldId and tagged Label, as for every other
                // paired control.
                if (label.Equals("Y"))
                {
                    Label lblListBox = new Label();
                    if (null == lblListBox)
                    {                     
                        throw CCustomExceptionHandler.CreateException(0x00000806, GetType().ToString(), "CreateListBox",
                            System.Environment.StackTrace);                        
                    }
                    lblListBox.Text = text;
                    SetFont(lblListBox);
                    lblListBox.Name = "LBL_" + fieldId;
                    lblListBox.Tag = "Label";
                    if (lblTextAlign.Equals("LEFT"))
                    {
                        lblListBox.TextAlign = ContentAlignment.MiddleLeft;
                    }
                    else if (lblTextAlign.Equals("RIGHT"))
                    {
                        lblListBox.TextAlign = ContentAlignment.MiddleRight;
                    }                    
                    else
                    {
                        lblListBox.TextAlign = ContentAlignment.MiddleCenter;
                    }
                    lblListBox.Height = common.DPI.DPISize(lblListBox, labelHeight, true);                    
                    lblListBox.Width = common.DPI.DPISize(lblListBox, labelWidth, false);

                    list.Add(new CLabelControlContainer(lblListBox, listBox));
                }
                else
                {
                    list.Add(new CCtrlContainer(listBox));
                }
            }
            catch (CCustomException ex1)
            {
                throw ex1;
            }
            catch (Exception ex)
            {
                if (!custom_exception.CCustomException.CheckErrorIDExsists(ex))
                {
                    // Failures not already tagged carry 0x00000809, which is 2057 in decimal in
                    // Source.
                    ex.Source = Convert.ToString(0x00000809) + "|" + ex.Source;
                }
                custom_exception.CCustomException.Rethrow(ex);
            }
        }

        /// <summary>
        /// Creates a CheckBox whose own text is blank, so any readable caption comes from the
        /// optional separate label named LBL_ plus fieldId. The box is added alone or paired in a
        /// CLabelControlContainer.
        /// </summary>
        public void CreateCheckBox(ref CPanelTemplate panel, ref DisposableArrayList list, string label, string text, string fieldId, bool isRight2Left, int width, int height, int labelWidth, int labelHeight,
            int tab, int spacer, bool isHorizontal, string lblTextAlign)
        {
            try
            {
                CheckBox checkBox = new CheckBox();
                if (null == checkBox)
                {                    
                    throw CCustomExceptionHandler.CreateException(0x0000080C, GetType().ToString(), "CreateCheckBox",
                        System.Environment.StackTrace);                    
                }
                
                checkBox.Name = fieldId;                
                checkBox.TabIndex = tab;
                SetFont(checkBox);
                // Both the text and the check glyph are centred within the control's area.
                checkBox.TextAlign = ContentAlignment.MiddleCenter;
                checkBox.CheckAlign = ContentAlignment.MiddleCenter;
                // Six U+2007 characters give the check box non-empty text made only of blank
                // characters, so no readable text is drawn beside the box.
                checkBox.Text = "\u2007"+"\u2007"+"\u2007"+"\u2007"+"\u2007"+"\u2007";

                // Zero width or height keeps the check box default size; non-zero values are DPI
                // scaled.
                if (width != 0)
                {                    
                    checkBox.Width = common.DPI.DPISize(checkBox, width, true);
                }
                if (height != 0)
                {                    
                    checkBox.Height = common.DPI.DPISize(checkBox, height, false);
                }                
                if (spacer != 0)
                {                    
                    spacer = common.DPI.DPISize(checkBox, spacer, false);                    
                    checkBox.Location = new Point(spacer, 0);
                }

                // With label Y the readable text goes on the separate caption, not on the check
                // box itself.
                if (label.Equals("Y"))
                {
                    Label lblLeft = new Label();
                    if (null == lblLeft)
                    {                        
                        throw CCustomExceptionHandler.CreateException(0x00000806, GetType().ToString(), "CreateCheckBox",
                            System.Environment.StackTrace);                        
                    }
                    lblLeft.Text = text;
                    SetFont(lblLeft);
                    lblLeft.Name = "LBL_" + fieldId;
                    lblLeft.Tag = "Label";
                    if (lblTextAlign.Equals("LEFT"))
                    {
                        lblLeft.TextAlign = ContentAlignment.MiddleLeft;                        
                    }
                    else if (lblTextAlign.Equals("RIGHT"))
                    {
                        lblLeft.TextAlign = ContentAlignment.MiddleRight;                        
                    }
                    else
                    {
                        lblLeft.TextAlign = ContentAlignment.MiddleCenter;
                    }
                    lblLeft.Height = common.DPI.DPISize(lblLeft, labelHeight, true);                    
                    lblLeft.Width = common.DPI.DPISize(lblLeft, labelWidth, false);

                    list.Add(new CLabelControlContainer(lblLeft, checkBox));
                }
                else
                {
                    list.Add(new CCtrlContainer(checkBox));
                }
            }
            catch (CCustomException ex1)
            {
                throw ex1;
            }
            catch (Exception ex)
            {
                if (!custom_exception.CCustomException.CheckErrorIDExsists(ex))
                {
                    ex.Source = Convert.ToString(0x0000080C) + "|" + ex.Source;
                }
                custom_exception.CCustomException.Rethrow(ex);
            }
        }

        /// <summary>
        /// Creates a ComboBox that only allows picking from its items, with optional scaled size
        /// and offset and an optional caption label. No items are loaded here. Failures not already
        /// tagged carry 0x0000080D.
        /// </summary>
        public void CreateComboBox(ref CPanelTemplate panel, ref DisposableArrayList list, string label, string text, string fieldId, bool isRight2Left, int width, int height, int labelWidth, int labelHeight,
            int tab, int spacer, bool isHorizontal, string lblTextAlign)
        {
            try
            {

                ComboBox dropList = new ComboBox();
                if (null == dropList)
                {                    
                    throw CCustomExceptionHandler.CreateException(0x0000080D, GetType().ToString(), "CreateDropList",
                        System.Environment.StackTrace);                    
                }
                
                dropList.Name = fieldId;                
                SetFont(dropList);

                // Zero width or height keeps the combo box default for that dimension.
                if (width != 0)
                {                    
                    dropList.Width = common.DPI.DPISize(dropList, width, true);
                }
                if (height != 0)
                {                    
                    dropList.Height = common.DPI.DPISize(dropList, height, false);
                }                
                if (spacer != 0)
                {                    
                    spacer = common.DPI.DPISize(dropList, spacer, false);                    
                    dropList.Location = new Point(spacer, 0);
                }
                // DropDownList stops the user from typing free text, so a selection must be one of
                // the list's items.
                dropList.DropDownStyle = ComboBoxStyle.DropDownList;                
                dropList.TabIndex = tab;


                // The caption gets its alignment before its name and size, but it ends up
                // configured the same way as the other captions.
                if (label.Equals("Y"))
                {
                    Label lblLeft = new Label();
                    if (null == lblLeft)
                    {                       
                        throw CCustomExceptionHandler.CreateException(0x00000806, GetType().ToString(), "CreateDropList",
                            System.Environment.StackTrace);                        
                    }
                    lblLeft.Text = text;
                    SetFont(lblLeft);
                    if (lblTextAlign.Equals("LEFT"))
                    {
                        lblLeft.TextAlign = ContentAlignment.MiddleLeft;
                    }
                    else if (lblTextAlign.Equals("RIGHT"))
                    {
                        lblLeft.TextAlign = ContentAlignment.MiddleRight;
                    }
                    else
                    {
                        lblLeft.TextAlign = ContentAlignment.MiddleCenter;
                    }
                    lblLeft.Name = "LBL_" + fieldId;
                    lblLeft.Tag = "Label";                    
                    lblLeft.Height = common.DPI.DPISize(lblLeft, labelHeight, true);                    
                    lblLeft.Width = common.DPI.DPISize(lblLeft, labelWidth, false);
                    list.Add(new CLabelControlContainer(lblLeft, dropList));
                }
                else
                {
                    list.Add(new CCtrlContainer(dropList));
                }
            }
            catch (CCustomException ex1)
            {
                throw ex1;
            }
            catch (Exception ex)
            {
                if (!custom_exception.CCustomException.CheckErrorIDExsists(ex))
                {
                    ex.Source = Convert.ToString(0x0000080D) + "|" + ex.Source;
                }
                custom_exception.CCustomException.Rethrow(ex);
            }
        }        
        
        /// <summary>
        /// Creates a CIPAddressControl from the List in subFieldIDs, then applies the font, name,
        /// menu captions, tab index, optional scaled size and offset, and the optional caption
        /// label.
        /// </summary>
        public void CreateIPAddress(ref CPanelTemplate panel, ref DisposableArrayList list, string fieldId, 
            string label, string text, bool isRight2Left, int width, int height, int labelWidth, int labelHeight,
            int tab, int spacer, bool isHorizontal, string cut, string copy, string paste, string delete, string undo, string lblTextAlign, DisposableArrayList subFieldIDs)
        {
            try
            {
                // subFieldIDs.List is read before the constructor runs. A null subFieldIDs
                // therefore throws NullReferenceException here, and the general catch tags it with
                // 0x00000821, which is 2081 in decimal.
                IPAddressControlLib.CIPAddressControl ipAddress =
                    new IPAddressControlLib.CIPAddressControl(subFieldIDs.List);
                if (null == ipAddress)
                {                    
                    throw CCustomExceptionHandler.CreateException(0x00000821, GetType().ToString(), "CreateIPAddress",
                        System.Environment.StackTrace);
                }
                
                SetFont(ipAddress);
                ipAddress.Name = fieldId;               
                
                // The menu captions are loaded in the same order used by the text and spin
                // controls.
                ipAddress.LoadMenuText(cut, copy, paste, delete, undo);
                ipAddress.TabIndex = tab;
                
                // Zero width or height keeps the control's default for that dimension.
                if (width != 0)
                {                   
                    ipAddress.Width = common.DPI.DPISize(ipAddress, width, true);
                }
                if (height != 0)
                {
                    ipAddress.Height = common.DPI.DPISize(ipAddress, height, false);
                }
                
                // A non-zero spacer becomes the scaled X offset at Y 0.
                if (spacer != 0)
                {
                    spacer = common.DPI.DPISize(ipAddress, spacer, false);                    
                    ipAddress.Location = new Point(spacer, 0);
                }
                
                if (label.Equals("Y"))
                {
                    Label lblLeft = new Label();
                    if (null == lblLeft)
                    {                        
                        throw CCustomExceptionHandler.CreateException(0x00000806, GetType().ToString(), "CreateIPAddress",
                            System.Environment.StackTrace);
                    }
                    lblLeft.Text = text;
                    SetFont(lblLeft);
                    lblLeft.Name = "LBL_" + fieldId;
                    lblLeft.Tag = "Label";
                    if (lblTextAlign.Equals("LEFT"))
                    {
                        lblLeft.TextAlign = ContentAlignment.MiddleLeft;                        
                    }
                    else if(lblTextAlign.Equals("RIGHT"))
                    {
                        lblLeft.TextAlign = ContentAlignment.MiddleRight;                        
                    }                    
                    else
                    {
                        lblLeft.TextAlign = ContentAlignment.MiddleCenter;
                    }
                    lblLeft.Height = common.DPI.DPISize(lblLeft, labelHeight, true);                    
                    lblLeft.Width = common.DPI.DPISize(lblLeft, labelWidth, false);

                    // The caption and the address control are added as one paired entry.
                    list.Add(new CLabelControlContainer(lblLeft, ipAddress));

                }
                else
                {
                    list.Add(new CCtrlContainer(ipAddress));
                }
            }
            catch (CCustomException ex1)
            {
                throw ex1;
            }
            catch (Exception ex)
            {
                if (!custom_exception.CCustomException.CheckErrorIDExsists(ex))
                {
                    ex.Source = Convert.ToString(0x00000821) + "|" + ex.Source;
                }
                custom_exception.CCustomException.Rethrow(ex);
            }
        }        

        /// <summary>
        /// Creates a CustomDataGrid that already has one row added, sets its cell-edit, row-edit
        /// and row-move flags, anchors it left and right, and adds it alone or with a caption
        /// label. There is no width parameter, so the grid's width starts at its default.
        /// </summary>
        public void CreateDataGrid(ref CPanelTemplate panel, ref DisposableArrayList list, string label, string text, string fieldId, bool isRight2Left, int height, int labelWidth, int labelHeight,
            int tab, int spacer, bool isHorizontal, string lblTextAlign, bool isGridEditable, bool isRowEditable, bool isRowMoveable)
        {
            try
            {                
                CustomDataGrid.CustomDataGrid dg = new CustomDataGrid.CustomDataGrid();
                if (null == dg)
                {                    
                    throw CCustomExceptionHandler.CreateException(0x00000808, GetType().ToString(), "CreateDataGrid",
                        System.Environment.StackTrace);
                }
                
                dg.Name = fieldId;                
                // AddRow runs right after naming, so a row exists before any editing flags are
                // applied.
                dg.AddRow();                
                dg.TabIndex = tab;
                SetFont(dg);

                // Unlike the other controls, the height is used as given, without DPISize. A grid
                // height of 200 stays 200 at any display scale.
                if (!height.Equals(0))
                {
                    dg.Height = height;
                }

                // Each of the three flags is written as true or false from its argument, so none
                // keeps a control default.
                if (isGridEditable)
                {
                    dg.CanEditCells = true;                    
                }
                else
                {
                    dg.CanEditCells = false;                    
                }

                if (isRowMoveable)
                {
                    dg.IsRowMove = true;                    
                }
                else
                {
                    dg.IsRowMove = false;                    
                }

                if (isRowEditable)
                {
                    dg.IsRowEdit = true;                    
                }
                else
                {
                    dg.IsRowEdit = false;                    
                }

                // The caption is built as for the other controls, with the LBL_ name, the Label
                // tag and a scaled labelWidth and labelHeight.
                if (label.Equals("Y"))
                {
                    Label lblTop = new Label();
                    if (null == lblTop)
                    {                       
                        throw CCustomExceptionHandler.CreateException(0x00000806, GetType().ToString(), 
                            "CreateDataGrid", System.Environment.StackTrace);
                    }
                    lblTop.Text = text;
                    SetFont(lblTop);
                    lblTop.Name = "LBL_" + fieldId;
                    lblTop.Tag = "Label";
                    
                    lblTop.Height = common.DPI.DPISize(lblTop, labelHeight, true);                    
                    lblTop.Width = common.DPI.DPISize(lblTop, labelWidth, false);
                    if (lblTextAlign.Equals("LEFT"))
                    {
                        lblTop.TextAlign = ContentAlignment.MiddleLeft;
                    }
                    else if (lblTextAlign.Equals("RIGHT"))
                    {
                        lblTop.TextAlign = ContentAlignment.MiddleRight;
                    }                    
                    else 
                    {
                        lblTop.TextAlign = ContentAlignment.MiddleCenter;
                    }
                    
                    
                    // Both branches anchor the grid left and right, so its width follows the
                    // parent when the parent resizes, whether or not a caption is attached.
                    dg.Anchor = (AnchorStyles.Left | AnchorStyles.Right) ;
                    list.Add(new CLabelControlContainer(lblTop, dg));
                }
                else
                {
                    dg.Anchor = (AnchorStyles.Left | AnchorStyles.Right) ;
                    list.Add(new CCtrlContainer(dg));
                }
            }
            catch (CCustomException ex1)
            {
                throw ex1;
            }
            catch (Exception ex)
            {
                if (!custom_exception.CCustomException.CheckErrorIDExsists(ex))
                {
                    ex.Source = Convert.ToString(0x00000808) + "|" + ex.Source;
                }
                custom_exception.CCustomException.Rethrow(ex);
            }
        }

        /// <summary>
        /// Loads an image into a PictureBox from one of three sources, enlarges it when DPISize
        /// gives a bigger size, and sizes the box to the final image. A picture box never gets a
        /// caption label. Failures not already tagged carry 0x0000082C.
        /// </summary>
        public void CreatePictureBox(ref CPanelTemplate panel, ref DisposableArrayList list, resource_handler.CResourceHandler resourceManager, string fieldId, string tagName, string fileName, bool isRight2Left)
        {
            try
            {
                PictureBox pictureBox = new PictureBox();
                pictureBox.Name = fieldId;
                // With only fileName set, the image is loaded from disk. With only tagName set,
                // that resource is looked up in resourceManager. With both empty, fieldId is used
                // as the resource name. With both set, no branch runs, Image stays null, and
                // reading Image.Width below throws NullReferenceException, which the general catch
                // tags.
                if (tagName.Equals(String.Empty) && (!fileName.Equals(String.Empty)))
                {
                    // Path.GetFullPath resolves a relative fileName against the process's current
                    // directory. A file that cannot be loaded makes the Bitmap constructor throw.
                    pictureBox.Image = new Bitmap(Path.GetFullPath(fileName));
                }

                else if((!tagName.Equals(String.Empty)) && fileName.Equals(String.Empty))
                {
                    // The cast needs the returned object to be a Bitmap or null; any other type
                    // throws InvalidCastException.
                    pictureBox.Image = (Bitmap)resourceManager.GetObject(tagName);
                }
                else if ((tagName.Equals(String.Empty)) && fileName.Equals(String.Empty))
                {
                    pictureBox.Image = (Bitmap)resourceManager.GetObject(fieldId);
                }

                // If either scaled dimension exceeds the original, the image is resampled to both
                // scaled values; otherwise the original stays. For example, a 100 by 50 image that
                // DPISize turns into 125 by 63 is replaced by a 125 by 63 copy.
                int modWidth = common.DPI.DPISize(pictureBox,pictureBox.Image.Width, false) ;
                int modHeight = common.DPI.DPISize(pictureBox,pictureBox.Image.Height, true);
                if (modWidth > pictureBox.Image.Width || modHeight > pictureBox.Image.Height)
                {
                    // The copy is built from the image currently in the box before it replaces
                    // that image.
                    Image disposeImage = pictureBox.Image;
                    pictureBox.Image = new Bitmap(disposeImage, new Size(modWidth, modHeight));
                }

                // The box takes the final image size, so it matches the scaled copy when one was
                // made.
                pictureBox.Size = pictureBox.Image.Size;                
                list.Add(new CCtrlContainer(pictureBox));
            }
            catch (CCustomException ex1)
            {
                throw ex1;
            }
            catch (Exception ex)
            {
                if (!custom_exception.CCustomException.CheckErrorIDExsists(ex))
                {
                    ex.Source = Convert.ToString(0x0000082C) + "|" + ex.Source;
                }
                custom_exception.CCustomException.Rethrow(ex);
            }
        }        
        
        /// <summary>
        /// Builds a SliderSpinEdit with decimal places, optional scaled size, input length,
        /// hexadecimal mode and offset. It is added with or without a caption label, and
        /// right-to-left is applied only after that. Failures not already tagged carry 0x00000837,
        /// which is 2103 in decimal.
        /// </summary>
        public void CreateSliderEdit(ref CPanelTemplate panel, ref DisposableArrayList list, string fieldId, string label, string text, bool isRight2Left, int width, int height, int labelWidth, int labelHeight, int tab, string type,
            int length, int decimalPlaces, int spacer, bool isHorizontal, string lblTextAlign)
        {
            try
            {
                SliderSpinEdit.SliderSpinEdit sliderEdit = new SliderSpinEdit.SliderSpinEdit();
                if (null == sliderEdit)
                {                    
                    throw CCustomExceptionHandler.CreateException(0x00000837, GetType().ToString(), "CreateIPAddress",
                        System.Environment.StackTrace);
                }
                
                SetFont(sliderEdit);                
                sliderEdit.Name = fieldId;
                                
                sliderEdit.DecimalPlaces = decimalPlaces;                
                sliderEdit.TabIndex = tab;
                // Zero width or height keeps the slider's default for that dimension.
                if (width != 0)
                {                    
                    sliderEdit.Width = common.DPI.DPISize(sliderEdit, width, true);
                }
                if (height != 0)
                {
                    sliderEdit.Height = common.DPI.DPISize(sliderEdit, height, false);
                }
                // A length of 0 keeps the default MaxInputLength.
                if (length != 0)
                {
                    sliderEdit.MaxInputLength = length;
                }
                // Only the exact string HEX switches hexadecimal on.
                if (type.Equals("HEX"))
                {
                    sliderEdit.Hexadecimal = true;
                }

                // A non-zero spacer becomes the scaled X offset at Y 0.
                if (spacer != 0)
                {                    
                    spacer = common.DPI.DPISize(sliderEdit, spacer, false);                    
                    sliderEdit.Location = new Point(spacer, 0);
                }

                // The caption is built as for the other controls and paired with the slider in one
                // entry.
                if (label.Equals("Y"))
                {
                    Label lblRight = new Label();
                    if (null == lblRight)
                    {                        
                        throw CCustomExceptionHandler.CreateException(0x00000806, GetType().ToString(), "CreateIPAddress",
                            System.Environment.StackTrace);
                    }
                    lblRight.Text = text;
                    SetFont(lblRight);
                    lblRight.Name = "LBL_" + fieldId;
                    lblRight.Tag = "Label";
                    if (lblTextAlign.Equals("LEFT"))
                    {
                        lblRight.TextAlign = ContentAlignment.MiddleLeft;                        
                    }
                    else if (lblTextAlign.Equals("RIGHT"))
                    {
                        lblRight.TextAlign = ContentAlignment.MiddleRight;                        
                    }
                    else
                    {
                        lblRight.TextAlign = ContentAlignment.MiddleCenter;
                    }
                    lblRight.Height = common.DPI.DPISize(lblRight, labelHeight, true);                    
                    lblRight.Width = common.DPI.DPISize(lblRight, labelWidth, false);

                    list.Add(new CLabelControlContainer(lblRight, sliderEdit));
                }
                else
                {
                    list.Add(new CCtrlContainer(sliderEdit));
                }
                // Apart from CreateLabel's TITLE branch, this is the only place isRight2Left is
                // applied, and here it happens after the control has been added to list. A false
                // value leaves the control's default direction.
                if (isRight2Left)
                {
                    sliderEdit.RightToLeft = RightToLeft.Yes;                    
                }

            }
            catch (CCustomException ex1)
            {
                throw ex1;
            }
            catch (Exception ex)
            {
                if (!custom_exception.CCustomException.CheckErrorIDExsists(ex))
                {
                    ex.Source = Convert.ToString(0x00000837) + "|" + ex.Source;
                }
                custom_exception.CCustomException.Rethrow(ex);
            }
        }
    }
}
