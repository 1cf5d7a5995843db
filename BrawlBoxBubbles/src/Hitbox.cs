/*
 * Draws and describes one attack hit sphere that is attached to a model bone, built either from
 * separate values or from thirteen packed 32-bit words. Each constructor stores the raw numbers
 * and then runs generateFlagData, which splits the flags word into booleans and the type, sfx and
 * effect fields that the getters, getPrintString and draw read. getPrintString turns the stored
 * integers into a readable sentence, passing sizes, positions and multipliers through the
 * inherited intToScalar. draw finds the bone in the given list, places and scales a sphere or cube
 * at the bone-relative offset, and in Brawl style adds an angle pointer and a camera-facing ring.
 */
using System;
using System.Collections.Generic;
using BrawlLib.SSBB.ResourceNodes;
using BrawlLib.OpenGL;

namespace BrawlBoxBubbles
{
    /// <summary>
    /// All state is set in the constructors and is only read afterwards; no member changes a field
    /// after construction.
    /// </summary>
    public class Hitbox : Bubble
    {
        protected int id;
        protected int bone;
        protected int damage;
        protected int angle;
        protected int bk;
        protected int kg;
        protected int wbk;
        protected int sd;
        /// <summary>
        /// Packed word: bits 29, 28, 27, 17 and 16 feed direct, mystery2, clang, aerial and
        /// grounded; bits 22-26 give type, bits 6-13 give sfx and bits 0-4 give effect.
        /// </summary>
        protected int flags;
        protected int type;
        protected int sfx;
        protected int effect;
        /// <summary>
        /// sdi and ff use 60000 as the value that getPrintString treats as the default and leaves
        /// out.
        /// </summary>
        protected int sdi;
        protected int ff;
        protected int trip;
        protected bool direct;
        protected bool mystery2;
        protected bool clang;
        protected bool aerial;
        protected bool grounded;

        /// <summary>
        /// Traced through the 16-argument order, this gives wbk 100, sdi and ff 60000, and flags
        /// 0x00030000, so the default hits both aerial and grounded targets and cannot clang.
        /// </summary>
        public Hitbox()
            : this(0, 0, 0, 0, 0, 0, 100, 0, 0x00030000, 0, 0, 0, 0, 60000, 60000, 0)
        { }

        /// <summary>
        /// The four values r, x, y, z go to the Bubble base; type, sfx and effect are not
        /// parameters here and come only from f through generateFlagData.
        /// </summary>
        public Hitbox(Int32 i, Int32 b, Int32 d, Int32 a, Int32 k, Int32 g, Int32 w, Int32 s, Int32 f, Int32 r, Int32 x, Int32 y, Int32 z, Int32 di, Int32 l, Int32 t)
            : base(r, x, y, z)
        {
            id = i;
            bone = b;
            damage = d;
            angle = a;
            bk = k;
            kg = g;
            wbk = w;
            sd = s;
            flags = f;
            sdi = di;
            ff = l;
            trip = t;
            clang = false;
            aerial = false;
            grounded = false;
            generateFlagData();
        }

        /// <summary>
        /// Unpacks raw words: a holds bone in its high half and id in its low half, d holds wbk and
        /// kg, and e holds sd and bk. For example, a = 0x00030002 gives bone 3 and id 2.
        /// </summary>
        public Hitbox(Int32 a, Int32 b, Int32 c, Int32 d, Int32 e, Int32 f, Int32 g, Int32 h, Int32 i, Int32 j, Int32 k, Int32 l, Int32 m)
            : base(f, g, h, i)
        {
            bone = ((int)(a & 0xFFFF0000) >> 16);
            id = (a & 0xFFFF);
            damage = b;
            angle = c;
            wbk = ((int)(d & 0xFFFF0000) >> 16);
            kg = (d & 0xFFFF);
            sd = ((int)(e & 0xFFFF0000) >> 16);
            bk = (e & 0xFFFF);
            trip = j;
            ff = k;
            sdi = l;
            flags = m;
            clang = false;
            aerial = false;
            grounded = false;
            generateFlagData();
        }

        /// <summary>
        /// The array must have at least 13 elements, or indexing throws before any field is set;
        /// extra elements are ignored.
        /// </summary>
        public Hitbox(Int32[] x)
            : this(x[0], x[1], x[2], x[3], x[4], x[5], x[6], x[7], x[8], x[9], x[10], x[11], x[12])
        { }

        public Int32 getID()
        {
            return id;
        }

        public Int32 getBone()
        {
            return bone;
        }

        public Int32 getDamage()
        {
            return damage;
        }

        public Int32 getAngle()
        {
            return angle;
        }

        public Int32 getBaseKnockback()
        {
            return bk;
        }

        public Int32 getKnockbackGrowth()
        {
            return kg;
        }

        public Int32 getWeightBasedKnockback()
        {
            return wbk;
        }

        public Int32 getShieldDamage()
        {
            return sd;
        }

        public Int32 getFlags()
        {
            return flags;
        }

        public Int32 getType()
        {
            return type;
        }

        public Int32 getSFX()
        {
            return sfx;
        }

        public Int32 getEffect()
        {
            return effect;
        }

        public Int32 getSDI()
        {
            return sdi;
        }

        public Int32 getFreezeFrames()
        {
            return ff;
        }

        public Int32 getTripChance()
        {
            return trip;
        }

        public Boolean isDirect()
        {
            return direct;
        }

        public bool isMystery2()
        {
            return mystery2;
        }

        public bool canClang()
        {
            return clang;
        }

        public bool hitsAerial()
        {
            return aerial;
        }

        public bool hitsGrounded()
        {
            return grounded;
        }

        /// <summary>
        /// Only sets booleans to true and never clears them, so it relies on a new object whose
        /// fields start false. Example: flags 0x00030000 gives aerial and grounded true, and type,
        /// sfx and effect 0.
        /// </summary>
        private void generateFlagData()
        {
            if ((flags & 0x20000000) != 0)
                direct = true;
            if ((flags & 0x10000000) != 0)
                mystery2 = true;
            if ((flags & 0x08000000) != 0)
                clang = true;
            if ((flags & 0x00020000) != 0)
                aerial = true;
            if ((flags & 0x00010000) != 0)
                grounded = true;
            type = (flags & 0x7C00000) >> 22;
            sfx = (flags & 0x3FC0) >> 6;
            effect = (flags & 0x1F);
        }

        /// <summary>
        /// Optional parts are added only when they differ from their defaults: shield damage above
        /// zero, sdi or ff other than 60000, and trip above zero.
        /// </summary>
        public override string getPrintString()
        {
            string output = "Hitbox " + id + ": " + damage + "% damage";
            if (sd > 0)
                output += " (+" + sd + " on shield)";
            output += ", angle of " + angle + ", ";
            // A positive wbk with zero bk is shown as fixed knockback, with wbk in place of bk.
            // With both positive, bk/kg is shown and wbk is added in brackets.
            if (wbk > 0)
            {
                if (bk > 0)
                    output += bk + "/" + kg + " (" + wbk + " WBK)";
                else
                    output += wbk + "/" + kg + " fixed knockback";
            }
            else
                output += bk + "/" + kg + " knockback";
            output += ", attached to bone " + bone + " (size " + intToScalar(getSize()) + " at [" + intToScalar(getXPos()) + "," + intToScalar(getYPos()) + "," + intToScalar(getZPos()) + "]), " + (HitboxType)type + "/" + (HitboxEffect)effect;
            // When both the aerial and grounded bits are set, or neither is, no target restriction
            // is printed.
            if (aerial && !grounded)
                output += ", only hits aerial targets";
            if (!aerial && grounded)
                output += ", only hits grounded targets";
            if (!clang)
                output += ", cannot clang";
            if (sdi != 60000)
                output += ", " + intToScalar(sdi) + "x SDI ability";
            if (ff != 60000)
                output += ", " + intToScalar(ff) + "x freeze frames";
            if (trip > 0)
                output += ", " + (intToScalar(trip) * 100) + "% trip chance";
            return output;
        }

        /// <summary>
        /// Prints every value raw, without intToScalar and without splitting flags, so it can be
        /// compared directly with the packed input.
        /// </summary>
        public virtual String getDebugString()
        {
            return "Hitbox: bone " + bone + ", id " + id + ", damage " + damage + ", angle " + angle + ", wbk " + wbk + ", kg " + kg + ", sd " + sd + ", bk " + bk + ", size " + getSize() + ", pos [" + getXPos() + "," + getYPos() + "," + getZPos() + "], trip " + trip + ", ff " + ff + ", sdi " + sdi + ", flags " + flags;
        }

        public override string ToString()
        {
            return getPrintString();
        }

        public unsafe override void draw(List<MDL0BoneNode> bl, GLContext c, Vector3 cam, DrawStyle style)
        {
            // Bone numbers of 400 or more are reduced by 400 before the lookup, so 403 and 3
            // select the same list entry.
            Int32 boneID = bone;
            if (boneID >= 400)
                boneID -= 400;
            // Bone 0 is replaced by the index of the first bone named TransN. If no bone has that
            // name, the counter ends at bl.Count, and the lookup below fails and nothing is drawn.
            if (boneID == 0)
            {
                Int32 counter = 0;
                foreach (MDL0BoneNode b in bl)
                {
                    if (b.Name.Equals("TransN"))
                        break;
                    ++counter;
                }
                boneID = counter;
            }
            MDL0BoneNode boneNode;
            // An index outside the list, including a negative one, makes draw return before any
            // matrix is pushed, so GL state stays balanced.
            try
            {
                boneNode = bl[boneID];
            }
            catch (ArgumentOutOfRangeException)
            {
                return;
            }
            Vector3 b1 = boneNode._frameMatrix.GetPoint();
            Vector3 translate = new Vector3(intToScalar(getXPos()), intToScalar(getYPos()), intToScalar(getZPos()));
            Vector3 rotate = boneNode._frameMatrix.GetAngles();
            Matrix rotationMatrix = boneNode._frameMatrix.GetRotationMatrix();
            Vector3 parentScale = boneNode.RecursiveScale();
            // Dividing the offset by the bone's cumulative scale leaves a scaled bone from
            // stretching the hitbox position.
            translate._x /= parentScale._x;
            translate._y /= parentScale._y;
            translate._z /= parentScale._z;
            Vector3 v = rotationMatrix.Multiply(translate);
            // Only the translation elements 12-14 of this matrix are kept, which gives the rotated
            // offset added to the bone's world point.
            Matrix mat = Matrix.TransformMatrix(new Vector3(1), rotate, v + b1);
            Vector3 newTrans = new Vector3(mat[12], mat[13], mat[14]);
            // The second matrix has scale and translation but no rotation, so the sphere stays
            // axis-aligned and has the hitbox size as its radius.
            mat = Matrix.TransformMatrix(new Vector3(intToScalar(getSize())), new Vector3(0), newTrans);
            // This push is matched by the final pop at the end of draw; every branch in between
            // must leave the stack as it found it.
            c.glPushMatrix();
            c.glMultMatrix((Single*)&mat);
            int sphereSlices = 16;
            // With 16 slices, SliceAngle is 22.5 degrees, and the dashed ring below uses half of
            // that, 11.25, per step.
            double SliceAngle = 360 / (Single)sphereSlices;
            ///Draw sphere object
            if (style == DrawStyle.Plain)
            {
                // Plain style draws a faint white inverted cube just outside a half-transparent
                // red cube, in place of a sphere.
                c.glColor(1, 1, 1, 0.25f);
                c.DrawInvertedCube(new Vector3(0, 0, 0), 1.025f);
                c.glColor(1, 0, 0, 0.5f);
                c.DrawCube(new Vector3(0, 0, 0), .975f);
            }
            else
            {
                // Melee style uses plain red; every other non-Plain style colours the sphere by
                // hitbox type.
                if (style == DrawStyle.Melee)
                    c.glColor(1, 0, 0, 0.5f);
                else
                {
                    Vector3 col = TypesEffects.getTypeColour((HitboxType)type);
                    // The colour tables hold 0-255 components, which are scaled to the 0-1 range
                    // that glColor takes here.
                    c.glColor(col._x / 255, col._y / 255, col._z / 255, 0.5f);
                }
                GLDisplayList sphereList = c.GetSphereList();
                sphereList.Call();
            }
            ///Draw effect specification
            if (style == DrawStyle.Brawl)
            {
                // Only Brawl style adds the effect-coloured pointer and the ring around the
                // sphere.
                Vector3 effectColour = TypesEffects.getEffectColour((HitboxEffect)effect);
                c.glColor(effectColour._x / 255, effectColour._y / 255, effectColour._z / 255, 0.75f);
                c.glPushMatrix();
                // Angle 361 gets a flat star that faces the camera in place of a directional
                // pointer; LookatAngles gives radians, which are converted to degrees.
                if (angle == 361) //sakurai angle
                {
                    //draw an x/y axis pointer like on the wifi tabs
                    mat = Matrix.TransformMatrix(new Vector3(.5f), (v + b1).LookatAngles(cam) * (180.0f / (float)Math.PI), new Vector3(0));
                    c.glMultMatrix((Single*)&mat);
                    c.glBegin(GLPrimitiveType.Quads);
                    // i runs 0, 2, ..., 14, giving 8 quads. Each quad goes from an inner point at
                    // half radius at (i-1)*22.5 degrees, out to a tip at i*22.5 degrees, back in
                    // at (i+1)*22.5 degrees and then to the centre, which makes an 8-pointed star.
                    for (int i = 0; i < 16; i += 2)
                    {
                        c.glVertex((Math.Cos((i - 1) * (Math.PI / 8.0f))) * 0.5f, (Math.Sin((i - 1) * (Math.PI / 8.0f))) * 0.5f, 0);
                        c.glVertex(Math.Cos((i + 0) * (Math.PI / 8.0f)), Math.Sin((i + 0) * (Math.PI / 8.0f)), 0);
                        c.glVertex((Math.Cos((i + 1) * (Math.PI / 8.0f))) * 0.5f, (Math.Sin((i + 1) * (Math.PI / 8.0f))) * 0.5f, 0);
                        c.glVertex(0, 0, 0);
                    }
                    c.glEnd();
                }
                else
                {
                    //draw high/downward bad pointer
                    Int32 rotateX = -angle;
                    Int32 rotateY = 0;
                    // The pointer is turned 180 degrees about Y when the hitbox's world position
                    // has negative z.
                    if (newTrans._z < 0)
                        rotateY = 180;
                    else
                        rotateY = 0;

                    mat = Matrix.TransformMatrix(new Vector3(1), new Vector3(rotateX, rotateY, 0), new Vector3(0));
                    c.glMultMatrix((Single*)&mat);
                    c.glBegin(GLPrimitiveType.Quads);
                    // These six quads form a 0.2 by 0.2 box running from z 0 to z 1, so the
                    // pointer's length equals the sphere's radius.
                    c.glVertex(.1, .1, 0);
                    c.glVertex(.1, .1, 1);
                    c.glVertex(.1, -.1, 1);
                    c.glVertex(.1, -.1, 0);

                    c.glVertex(-.1, -.1, 0);
                    c.glVertex(-.1, -.1, 1);
                    c.glVertex(-.1, .1, 1);
                    c.glVertex(-.1, .1, 0);

                    c.glVertex(-.1, .1, 0);
                    c.glVertex(-.1, .1, 1);
                    c.glVertex(.1, .1, 1);
                    c.glVertex(.1, .1, 0);

                    c.glVertex(.1, -.1, 0);
                    c.glVertex(.1, -.1, 1);
                    c.glVertex(-.1, -.1, 1);
                    c.glVertex(-.1, -.1, 0);

                    c.glVertex(-.1, -.1, 1);
                    c.glVertex(.1, -.1, 1);
                    c.glVertex(.1, .1, 1);
                    c.glVertex(-.1, .1, 1);

                    c.glVertex(-.1, .1, 0);
                    c.glVertex(.1, .1, 0);
                    c.glVertex(.1, -.1, 0);
                    c.glVertex(-.1, -.1, 0);

                    c.glEnd();
                }
                // The pointer's matrix is popped before the rings, so the rings use only the
                // sphere transform.
                c.glPopMatrix();
                GLDisplayList ringList = c.GetRingList();
                // Eleven rings scaled from 0.9875 to 1.0125 in steps of 0.0025 make a thin band
                // that faces the camera.
                for (int w = -5; w <= 5; w++)
                {
                    c.glPushMatrix();
                    mat = Matrix.TransformMatrix(new Vector3(1 + 0.0025f * w), (v + b1).LookatAngles(cam) * (180.0f / (float)Math.PI), new Vector3(0));
                    c.glMultMatrix((Single*)&mat);
                    // A hitbox that can clang gets the solid ring list. Any other hitbox gets a
                    // dashed circle.
                    if (canClang())
                        ringList.Call();
                    else
                        for (double p = 0; p < (360.0d / (SliceAngle / 2)); p += 2)
                        {
                            // p runs 0, 2, ..., 30, so each of the 16 dashes covers 11.25 degrees,
                            // for example from 0 to 11.25, and the next 11.25 degrees are left
                            // blank.
                            double y = p * (SliceAngle / 2) / 180.0d * Math.PI;
                            double z = (p + 1) * (SliceAngle / 2) / 180.0d * Math.PI;
                            c.glBegin(GLPrimitiveType.LineStrip);
                            c.glVertex(Math.Cos(y), Math.Sin(y), 0);
                            c.glVertex(Math.Cos(z), Math.Sin(z), 0);
                            c.glEnd();
                        }
                    c.glPopMatrix();
                }
            }
            // This pop undoes the push made before the sphere was drawn.
            c.glPopMatrix();
        }
    }
}
