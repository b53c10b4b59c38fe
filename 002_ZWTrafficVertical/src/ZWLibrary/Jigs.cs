/*
 * Lets the user reposition a block reference with a single point prompt. JigMover asks for a point
 * with the block's position as base and, on OK, applies the matrix from transform. JigRotator
 * keeps that prompt, overriding only the message and the matrix, and turns the block about its
 * position. Any answer other than OK leaves the block unchanged.
 */
using System;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using Application = ZwSoft.ZwCAD.ApplicationServices.Core.Application;

namespace ZWLibrary
{
    /// <summary>
    /// user places the block, starting where it is
    /// </summary>
    public class JigMover
    {
        protected BlockReference _blockReference;

        public JigMover(BlockReference blockReference)
        {
            _blockReference = blockReference;
        }

        protected virtual string message => "\nSpecify insertion point: ";

        /// <summary>
        /// true when placed, false when cancelled
        /// </summary>
        public bool Evaluate()
        {
            PromptPointOptions opts = new PromptPointOptions(message) { UseBasePoint = true, BasePoint = _blockReference.Position };
            PromptPointResult res = Application.DocumentManager.MdiActiveDocument.Editor.GetPoint(opts);
            if (res.Status != PromptStatus.OK)
            {
                return false;
            }
            _blockReference.TransformBy(transform(res.Value));
            return true;
        }

        protected virtual Matrix3d transform(Point3d picked)
        {
            return Matrix3d.Displacement(picked - _blockReference.Position);
        }
    }

    /// <summary>
    /// user turns the block about its position towards the picked point
    /// </summary>
    public class JigRotator : JigMover
    {
        public JigRotator(BlockReference blockReference) : base(blockReference)
        {
        }

        protected override string message => "\nSpecify rotation angle: ";

        protected override Matrix3d transform(Point3d picked)
        {
            Vector3d direction = picked - _blockReference.Position;
            double angle = Math.Atan2(direction.Y, direction.X);
            // The turn is the difference from the current rotation, so the block ends up facing
            // the pick: at rotation 0.5, a pick straight up (angle about 1.571) turns it by about
            // 1.071.
            return Matrix3d.Rotation(angle - _blockReference.Rotation, Vector3d.ZAxis, _blockReference.Position);
        }
    }
}
