/*
 * Exposes a floating canvas parameter whose custom attributes draw a clickable button. When a
 * solution runs while that button is held, it internalises referenced geometry in the owning
 * document through the helper built in AddedToDocument. Otherwise it outputs a status string that
 * counts the parameters the last run created.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace RenreTor.Rh
{
  public class Internalise_10 : GH_Param<IGH_Goo>, RenreTor.ICategoryIndex
  {
    private RenreTor.Internalise_10 _internalise;

    /// <summary>
    /// Set to true on mouse down over the button and back to false on release by
    /// InternaliseObjectAttributes, and each change is followed by ExpireSolution so that
    /// CollectVolatileData_Custom sees it.
    /// </summary>
    public bool buttonDown = false;
    public ushort CategoryIndex { get { return 10; } }

    public Internalise_10()
      : base(new GH_InstanceDescription(

                BRABEVAN_GH.Names.THREE,
                BRABEVAN_GH.Names.THREE,
          BRABEVAN_GH.Messages.PERSIST,
                           BRABEVAN_GH.Categories.Infrastructure,
                           BRABEVAN_GH.Categories.Preview))
    {

    }

    public override void CreateAttributes()
    {
      m_attributes = new InternaliseObjectAttributes(this);
    }

    public override Guid ComponentGuid { get { return new Guid(BRABEVAN_GH.Guids.TEN); } }

    public override bool IconCapableUI
    {
      get
      {
        return false;
      }
    }

    public override GH_ParamKind Kind
    {
      get
      {
        return GH_ParamKind.floating;
      }
    }

    public override void AddedToDocument(GH_Document document)
    {
      // CollectVolatileData_Custom dereferences this helper, so this call has to run before the
      // first solution.
      _internalise = new RenreTor.Internalise_10(document);
    }

    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return BRABEVAN_GH.ComponentIcons.componentIcons_10();
      }
    }

    protected override void CollectVolatileData_Custom()
    {
      m_data.Clear();

      if (buttonDown == true)
      {
        _internalise.Internalise();
        m_data.Append(new GH_String(BRABEVAN_GH.Messages.THIRD), new GH_Path(0));
      }
      else
      {
        // The helper's lists persist between solutions, so after a release this count still
        // reports the parameters created by the last press.
        if (_internalise.ConnectedDownStreamReferences().Count > 0)
        {
          m_data.Append(new GH_String(string.Format(BRABEVAN_GH.Messages.FIFTH, _internalise.ConnectedDownStreamReferences().Count)), new GH_Path(0));
        }
        else
        {
          m_data.Append(new GH_String(BRABEVAN_GH.Messages.FIRST), new GH_Path(0));
        }
      }
    }
  }
}
