/*
 * Two abstract Grasshopper component bases that swap in custom attribute objects in
 * CreateAttributes. Component_AdditionButton exposes the attribute's button-down flag through
 * ButtonDowning and offers an empty ButtonDown hook. Component_ClickIcon adds a context-menu item.
 * That item calls the empty virtual Extract with a reference parameter height, the component width
 * and the owning document, then re-solves.
 */
using Grasshopper;
using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using System;
using System.Windows.Forms;
using static TalvaRel.norsaDex.Tools;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Rhino.Runtime;

namespace TalvaRel.norsaDex
{
    public abstract class Component_AdditionButton : GH_Component
    {
        /// <summary>
        /// Reads the flag from the attribute object created in CreateAttributes, so it depends on
        /// m_attributes being that type.
        /// </summary>
        public bool ButtonDowning => ((Component_AdditionButtonAttribute)m_attributes).buttoonDown;
        public string tooltipTitle = "灰犀牛帮助工具";// 工具提示标题
        public string tooltipText = " 当前鼠标位于弹窗帮助按钮上方 ";

        protected Component_AdditionButton(string name, string nickname, string description, string category, string subCategory) : base(name, nickname, description, category, subCategory) { }

        public override void CreateAttributes()
        {
            base.CreateAttributes();
            // Replaces the default attributes made by the base call; ButtonDowning relies on this
            // type.
            m_attributes = new Component_AdditionButtonAttribute(this);
        }

        /// <summary>
        /// Empty hook for derived components to override.
        /// </summary>
        public virtual void ButtonDown()
        {
        }
    }

    /// <summary>
    /// 点击后可提取出icon的
    /// </summary>
    public abstract class Component_ClickIcon : GH_Component
    {
        protected Component_ClickIcon(string name, string nickname, string description, string category, string subCategory) : base(name, nickname, description, category, subCategory) { }
        public override void CreateAttributes()
        {
            base.CreateAttributes();
            m_attributes = new Component_ClickIconAttribute(this);
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendItem(menu, "展开为参数‘☚’", new EventHandler(ExtractEvent));
            base.AppendAdditionalComponentMenuItems(menu);
        }

        /// <summary>
        /// Height of the first input's grip, else of the first output's, else 20 when the component
        /// has no parameters.
        /// </summary>
        private float MainHeight
        {
            get
            {
                if (Params.Input.Count > 0)
                {
                    return Params.Input[0].Attributes.Bounds.Height;
                }
                else if (Params.Output.Count > 0)
                {
                    return Params.Output[0].Attributes.Bounds.Height;
                }
                else
                    return 20;
            }
        }
        public void ExtractEvent(object sender, EventArgs e)  // 组件提取icon事件
        {
            // Passes the document holding this component so an override of Extract can place new
            // objects in it; the solution is expired afterwards so the component recomputes.
            Extract(MainHeight, Attributes.Bounds.Width, OnPingDocument());
            ExpireSolution(true);
        }
        /// <summary>
        /// 提取Icon ，制定规则，然后实现赋值和参数摆放
        /// </summary>
        /// <param name="paramHeight">参考参数位置的高度</param>
        /// <param name="componentWidth">参考组件尺寸的宽度</param>
        public virtual void Extract(float paramHeight, float componentWidth, GH_Document document)
        {

        }
    }
}
