using Grasshopper.Kernel;
using Rhino.Geometry;
using System;

namespace RenreTor.Pln {
    /// <summary>
    /// Holds one Rhino plane. All getter components share it through the static currentCPlane.
    /// </summary>
    public class CPlane {
        public CPlane (Plane plane) { this.cplane = plane; }

        Plane cplane = Plane.Unset;

        #region statics

        /// <summary>
        /// Loop through a document trying to find if objecs with the specienc ID stiull exist;
        /// if not, set currentc cplane to be invalid.
        /// </summary>
        /// <param name="document">Document to loop trhough</param>
        public static void CheckStillValid(GH_Document document) {
            foreach(IGH_DocumentObject d in document.Objects) {
                // This id equals SetCPlane.ComponentGuid, so the plane stays valid only while a
                // SetCPlane component is in the document.
                if(d.ComponentGuid == requiredComponentId)
                    return;
            }

            // Changes the shared instance in place, so every reader of currentCPlane sees it as
            // unset.
            currentCPlane.SetCPlane(Plane.Unset);
        }
        /// <summary>
        /// A single static instance shared across documents. It starts unset, so the getters warn
        /// until a SetCPlane writes it.
        /// </summary>
        public static CPlane currentCPlane = CPlane.Unset;

        #endregion

        #region properties

        /// <summary>
        /// Bool stating is the cplane has been set (not nothing) or not.
        /// </summary>
        public bool ValidCPlane {
            get
            {
                return this.cplane.IsValid;
            }
        }

        /// <summary>
        /// Settes the Construction Plane from a Ghe component.
        /// </summary>
        public void SetCPlane (Plane plane) {
            this.cplane = plane;
        }

        public static CPlane Unset
        {
            get
            {
                return new CPlane(Plane.Unset);
            }
        }
        /// <summary>
        /// The Y axis becomes the new X and the Z axis the new Y. For the world XY plane this gives
        /// a plane whose normal is +X.
        /// </summary>
        public Plane CPlaneYZ
        {
            get
            {
                if(this.cplane.IsValid)
                    return new Plane(this.cplane.Origin, this.cplane.YAxis, this.cplane.ZAxis);

                return Plane.Unset;
            }
        }
        /// <summary>
        /// The X axis is kept and Z becomes the new Y. For the world XY plane the normal is X × Z =
        /// -Y.
        /// </summary>
        public Plane CPlaneXZ
        {
            get
            {
                if(this.cplane.IsValid)
                    return new Plane(this.cplane.Origin, this.cplane.XAxis, this.cplane.ZAxis);

                return Plane.Unset;
            }
        }
        public Plane CPlaneXY
        {
            get
            {
                if(this.cplane.IsValid)
                    return this.cplane;

                return Plane.Unset;
            }
        }
        #endregion


        #region accesors
        // ID of the component that need to exist as a pre-check
        static Guid requiredComponentId = new Guid("bce835e5-7b13-46d9-8cfb-0619f2a38fdd");
        #endregion
    }
}
