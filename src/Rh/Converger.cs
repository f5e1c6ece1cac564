/*
 * Nudges a value toward a target. On each solution while enabled, it adds the step to the current
 * output and writes the sum back into the panel feeding the Output input, so the next solution
 * reads the new value. It compares the error (desired minus measured) with the previous one in
 * numberLast. If the sign of the error changes, the step is halved; if the error grows, the step
 * is reversed at 90%; and the changed step is written into the Step panel. Output and Step must
 * therefore come from single, unlocked GH_Panels that have no sources of their own. ExtractPanel
 * builds those panels and helper objects around the component and groups them; a double click on
 * the body triggers it.
 */
#region Using Statements

using RenreTor.cs;
using RenreTor.Midi;
using TalvaRel.norsaDex;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;



#endregion

namespace RenreTor.Rh
{
    public class Converger_6 : GH_Component, ICategoryIndexed
    {
        #region Load/Add

        /// <summary>
        /// Error from the previous enabled solution, compared with the new error to detect
        /// overshoot or growth.
        /// </summary>
        double numberLast;
        /// <summary>
        /// Collects the ID of every object added to the document while ExtractPanel runs, so they
        /// can be grouped afterwards.
        /// </summary>
        List< Guid > newObjectIDs;
        /// <summary>
        /// When true, the next enabled solution only records the error and does not compare it with
        /// numberLast. It is set again after a step change and while disabled.
        /// </summary>
        bool needLamda = true;

        public Converger_6()
          : base(Resource.ConvergerTitle, Resource.ConvergerTitle, Resource.ConvergerDescription, Resource.Category, Resource.SubCategory)
        { Message = Resource.ConvergerMessage; }


        public override void AddedToDocument( GH_Document document )
        {
            // Runs each time an instance is added to a document.
            ResourceExtractor.Extract();

            if( RhinoSettings.unitSystemIsNotCool )
            {
                AddRuntimeMessage( GH_RuntimeMessageLevel.Remark, Resource.ConvergerWarningUnitNotMm );
            }
        }

        #endregion

        #region Attributes & Parameters

        public ushort CategoryIndex { get { return 6; } }
        public override void CreateAttributes()
        {
            base.CreateAttributes();
            // Replaces the attributes made by the base call with ConvergerAttribuites, which
            // handle double clicks.
            m_attributes = new ConvergerAttribuites( this );
        }

        protected override void RegisterInputParams( GH_InputParamManager pManager )
        {
            pManager.AddNumberParameter( Resource.IOMeasuredIN, Resource.IOMeasuredIN, Resource.IOMeasuredIN, GH_ParamAccess.item );
            pManager.AddNumberParameter( Resource.IODesiredIN, Resource.IODesiredIN, Resource.IODesiredIN, GH_ParamAccess.item );
            pManager.AddNumberParameter( Resource.IOOutputIN, Resource.IOOutputIN, Resource.IOOutputIN, GH_ParamAccess.item );
            pManager.AddNumberParameter( Resource.IOStepIN, Resource.IOStepIN, Resource.IOStepIN, GH_ParamAccess.item );
            pManager.AddBooleanParameter( Resource.IOEnableIN, Resource.IOEnableIN, Resource.IOEnableIN, GH_ParamAccess.item );

            // Only the four number inputs are optional. Missing measured or desired values are
            // reported through the status output, not as runtime errors.
            pManager[ 0 ].Optional = true;
            pManager[ 1 ].Optional = true;
            pManager[ 2 ].Optional = true;
            pManager[ 3 ].Optional = true;
        }

        protected override void RegisterOutputParams( GH_OutputParamManager pManager )
        {
            pManager.AddTextParameter( Resource.IoStatusOUT, Resource.IoStatusOUT, Resource.IoStatusOUT, GH_ParamAccess.item );
        }

        #endregion

        #region Solver

        protected override void SolveInstance( IGH_DataAccess DA )
        {
            // Get The Data 
            double measuredValue = 0;
            double desiredValue = 0;
            double stepValue = 1;
            double currentOutput = 0;
            bool enable = false;
            string message = Resource.Empty;

            // Output, step and enable are read before the required checks. If they have no data,
            // the defaults above stay in place: step 1 and disabled.
            DA.GetData( 2, ref currentOutput );
            DA.GetData( 3, ref stepValue );
            DA.GetData( 4, ref enable );

            // -- Data Is Null -->
            if( !DA.GetData( 0, ref measuredValue ) )
            {
                message = Resource.ConvergerErrorNoMeasuredValue;
                DA.SetData( 0, message );
                return;
            }

            if( !DA.GetData( 1, ref desiredValue ) )
            {
                message = Resource.ConvergerErrorNoDesiredValue;
                DA.SetData( 0, message );
                return;
            }

            // <-- Data Is Null --

            // -- Data Source & Value --
            if( Params.Input[ 2 ].SourceCount != 1 || Params.Input[ 2 ].Sources[ 0 ].Locked )
            {
                message = Resource.ErrorAmbiguousOutput;
                DA.SetData( 0, message );
                return;
            }
            if( Params.Input[ 3 ].SourceCount != 1 || Params.Input[ 3 ].Sources[ 0 ].Locked )
            {
                message = Resource.ErrorAmbiguousStep;
                DA.SetData( 0, message );
                return;
            }

            // Output As Panel?
            var outPanel = Params.Input[ 2 ].Sources[ 0 ] as GH_Panel;

            if( outPanel == null )
            {
                message = Resource.ErrorOutputIsNotGH_Panel;
                DA.SetData( 0, message );
                return;
            }
            // Only a panel with no sources of its own is accepted as the target for written text.
            if( outPanel.SourceCount > 0 )
            {
                message = Resource.ErrorOutputIsNotRoot;
                DA.SetData( 0, message );
                return;
            }

            // Step As Panel?
            var stepPanel = Params.Input[ 3 ].Sources[ 0 ] as GH_Panel;

            if( stepPanel == null )
            {
                message = Resource.ErrorStepIsNotGH_Panel;
                DA.SetData( 0, message );
                return;
            }

            if( stepPanel.SourceCount > 0 )
            {
                message = Resource.ErrorStepIsNotRoot;
                DA.SetData( 0, message );
                return;
            }
            // <-- @Data Source & Value --

            // -- Enable -->
            if( stepValue == 0 )
            {
                message = Resource.ConvergerErrorStepIsZero;
                DA.SetData( 0, message );
                return;
            }
            // Steps smaller than 1e-14 in magnitude are rejected. The message appends the desired
            // value.
            if( Math.Abs( stepValue ) < 0.00000000000001 )
            {
                message = Resource.ConvergerImpossibleStepValue + desiredValue;
                DA.SetData( 0, message );
                return;
            }

            if( enable )
            {
                // Example: output 10 and step 0.5 give valueDone 10.5. That value is written to
                // the Output panel even if the step changes below, and the new step applies only
                // from the next solution.
                double valueDone = currentOutput;
                double numberNew = desiredValue - measuredValue;

                valueDone = stepValue + valueDone;

                if( needLamda )
                {
                    needLamda = false;
                }
                else
                {
                    // Example: numberLast 2 and numberNew -1 multiply to -2, so the target was
                    // crossed and the step halves, for instance from 0.5 to 0.25.
                    if( ( numberLast * numberNew ) < 0 )
                    {
                        stepValue = stepValue * 0.5;
                        needLamda = true;
                    }

                    //If the measurements get worse, reverse direction, reduce step
                    if( Math.Abs( numberLast ) < Math.Abs( numberNew ) )
                    {
                        // Both rules can fire in one pass: halving and then multiplying by -0.9
                        // turns 0.5 into -0.225.
                        stepValue = stepValue * -0.9;
                        needLamda = true;
                    }

                    // The Step panel is rewritten only when a rule fired. The needLamda flag set
                    // above then makes the next solution skip the comparison.
                    if( needLamda )
                    {
                        WriteStepValueToPanel( stepValue );
                    }
                }

                message = Resource.ConvergerMessageConverge + desiredValue;

                // Updated on every enabled pass, including the first one, which skipped the
                // comparison.
                numberLast = numberNew;

                WriteOutputToPanel( valueDone );
            }
            else
            {
                message = Resource.ConvergerMessageEvaluation + desiredValue;
                // Disabling resets needLamda, so re-enabling does not compare against an error
                // from before the pause.
                needLamda = true;
            }

            DA.SetData( 0, message );
        }

        void WriteStepValueToPanel( double stepValue )
        {
            // Reached only after SolveInstance has checked that this source is a GH_Panel with no
            // sources of its own.
            var outPanel = Params.Input[ 3 ].Sources[ 0 ] as GH_Panel;
            outPanel.SetUserText( stepValue.ToString() );
            // The panel is expired through a solution scheduled 1 ms ahead rather than during the
            // current solve. The expired panel then feeds the new text back into this component.
            OnPingDocument().ScheduleSolution( 1, d => outPanel.ExpireSolution( false ) );
        }

        void WriteOutputToPanel( double outputValue )
        {
            var outPanel = Params.Input[ 2 ].Sources[ 0 ] as GH_Panel;
            // This text is what currentOutput reads on the next solution, which closes the
            // feedback loop.
            outPanel.SetUserText( outputValue.ToString() );
            OnPingDocument().ScheduleSolution( 1, d => outPanel.ExpireSolution( false ) );
        }

        #endregion

        #region Menu & Event

        protected override void AppendAdditionalComponentMenuItems( ToolStripDropDown menu )
        {
            Menu_AppendItem( menu, Resource.RightClickedText, ExtractPanel );
            base.AppendAdditionalComponentMenuItems( menu );
        }

        public void ExtractPanel( object sender, EventArgs e )
        {
            float compWidth = Attributes.Bounds.Width;

            // Example: input pivots 20 units apart give a middleDistance of 40. That is the panel
            // height, and 0.6 of it (24) is the vertical offset between extracted panels.
            float middleDistance = 2 * ( Params.Input[ 1 ].Attributes.Pivot.Y - Params.Input[ 0 ].Attributes.Pivot.Y );
            GH_Document doc = OnPingDocument();

            float leftFromPivot = -compWidth * 1.8f;
            float topFromPivot = -compWidth * 1.5f;
            float outputYOffset = middleDistance * 0.6f;

            // The handler is attached before anything is added and removed at the end, so only
            // objects created here are collected. The list is recreated on each call.
            doc.ObjectsAdded += TakeObjectId;
            newObjectIDs = new List< Guid >() { };

            // Each scribble label is added only if its panel was created.
            if( TalvaRel.norsaDex.Components.AddPanel( doc, Params.Input[ 0 ], Resource.IOMeasuredPanel, topFromPivot, -outputYOffset * 2, compWidth, middleDistance, out float measuredInX, out float measuredInY, out GH_Panel measuredInPanel ) )
            {
                TalvaRel.norsaDex.Components.AddScribble( doc, Resource.IOMeasuredOutY, measuredInX + leftFromPivot, measuredInY );
            }
            if( TalvaRel.norsaDex.Components.AddPanel( doc, Params.Input[ 1 ], Resource.IODesiredPanel, topFromPivot, -outputYOffset, compWidth, middleDistance, out float desiredInX, out float desiredInY, out GH_Panel desiredInPanel ) )
            {
                TalvaRel.norsaDex.Components.AddScribble( doc, Resource.IODesiredOutY, desiredInX + leftFromPivot, desiredInY );

                AddNumberParamToPanelBehind( doc, desiredInPanel, compWidth, outputYOffset * 7, out float adderX, out float adderY );
                TalvaRel.norsaDex.Components.AddScribble( doc, Resource.AdditionAdd + "MeasuredInputs", adderX - compWidth * 2.4f, adderY );

                if( TalvaRel.norsaDex.Components.AddNumberParam( doc, Params.Input[ 0 ], 0, adderY - Params.Input[ 0 ].Attributes.Pivot.Y, out float listX, out float listY, out Param_Number listNumberParam ) )
                {
                    TalvaRel.norsaDex.Components.AddScribble( doc, Resource.CanvasVariableName, listX + compWidth * 1.6f, listY );

                    // Extra panel wired after the new number parameter. It is sized like the other
                    // panels, and its pivot is derived from the returned position.
                    GH_Panel numberPanel = new GH_Panel();
                    numberPanel.CreateAttributes();
                    numberPanel.Attributes.Bounds = new RectangleF( 0, 0, compWidth, middleDistance );
                    numberPanel.Attributes.Pivot = new PointF( listX + compWidth * 0.5f, listY - middleDistance * 0.5f );
                    numberPanel.Attributes.ExpireLayout();
                    doc.AddObject( numberPanel, false, int.MaxValue );

                    // Both ends of the wire are set: the panel lists the parameter as a source and
                    // the parameter lists the panel as a recipient.
                    numberPanel.Sources.Add( listNumberParam );
                    listNumberParam.Recipients.Add( numberPanel );
                }
            }
            // Stays 0 if the Output panel is not created, in which case the enable scribble is
            // placed at X 0.
            float outputOutX = 0;

            if( TalvaRel.norsaDex.Components.AddPanel( doc, Params.Input[ 2 ], Resource.IOOutputPanel, topFromPivot, 0, compWidth, middleDistance, out float outputInX, out float outputInY, out GH_Panel outputInPanel ) )
            {
                outputOutX = outputInX + leftFromPivot;
                TalvaRel.norsaDex.Components.AddScribble( doc, Resource.IOOutputOutY, outputOutX, outputInY );
            }
            if( TalvaRel.norsaDex.Components.AddBooleanToggle( doc, Params.Input[ 4 ], topFromPivot, outputYOffset, out float enableInX, out float enableInY, Resource.IOEnablePanel ) )
            {
                TalvaRel.norsaDex.Components.AddScribble( doc, Resource.IOEnableOutY, outputOutX, enableInY );
            }
            TalvaRel.norsaDex.Components.AddPanel( doc, Params.Output[ 0 ], Resource.IOStatusPanel, compWidth * 0.5f, 0, compWidth * 2.0f, middleDistance * 2.0f );

            doc.ObjectsAdded -= TakeObjectId;

            // A group is made only if something was added. It includes the component itself and
            // gets a translucent white colour.
            if( newObjectIDs.Count > 0 )
            {
                var group = new GH_Group();
                group.CreateAttributes();
                group.NickName = Resource.ConvergerTitle;
                group.ObjectIDs.AddRange( newObjectIDs );
                group.ObjectIDs.Add( InstanceGuid );
                group.Attributes.ExpireLayout();
                group.Colour = Color.FromArgb( 150, Color.White );
                doc.AddObject( group, false, int.MaxValue );
            }

            // Recomputes so the component reads its new connections.
            ExpireSolution( true );
        }

        void TakeObjectId( object sender, GH_DocObjectEventArgs e )
        {
            foreach( IGH_DocumentObject obj in e.Objects )
            {
                newObjectIDs.Add( obj.InstanceGuid );
            }
        }

        public void AddNumberParamToPanelBehind( GH_Document document, GH_Panel panel, float xOffset, float yOffset, out float x, out float y )
        {
            var param = new Param_Number();
            param.CreateAttributes();
            // Centres the new parameter horizontally at xOffset to the right of the panel's pivot,
            // and places it yOffset plus half the panel height below. That position is returned
            // through x and y.
            x = panel.Attributes.Pivot.X + xOffset - param.Attributes.Bounds.Width * 0.5f;
            y = panel.Attributes.Pivot.Y + yOffset + panel.Attributes.Bounds.Height * 0.5f;
            param.Attributes.Pivot = new PointF( x, y );
            param.Attributes.ExpireLayout();
            document.AddObject( param, false, int.MaxValue );

            param.Sources.Add( panel );
            panel.Recipients.Add( param );
        }

        #endregion

        #region Icon & Guid

        protected override Bitmap Icon => Resource.ConvergerIcon;

        public override Guid ComponentGuid => new Guid( Resource.ConvergerGUID );

        #endregion
    }

    public class ConvergerAttribuites : GH_ComponentAttributes
    {
        #region Field & Constructor

        private readonly Converger_6 originalOwner;
        public ConvergerAttribuites( Converger_6 owner ) : base( owner )
        {
            originalOwner = owner;
        }

        #endregion


        #region Event

        public override GH_ObjectResponse RespondToMouseDoubleClick( GH_Canvas sender, GH_CanvasMouseEvent e )
        {
            // Only a double click on the content box extracts panels. Elsewhere the event is
            // ignored without calling the base.
            if( ContentBox.Contains( e.CanvasLocation ) )
            {
                // The arguments are placeholders; ExtractPanel does not read them.
                originalOwner.ExtractPanel( 0, EventArgs.Empty );
                return GH_ObjectResponse.Handled;
            }

            return GH_ObjectResponse.Ignore;
        }

        #endregion Event
    }
}
