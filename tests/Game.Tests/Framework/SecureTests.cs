/*
 * Checks that the masked integer types keep their arithmetic under random or changed keys. It also
 * checks that the PRNG keystream masks bytes, restores them when applied again with the same seed,
 * and changes with the key, including the keys derived from patch file names.
 */
using System.Linq;
using System.Text;
using Bramero.Common.Prng;
using Bramero.Data.Serialization.Bsv;
using Bramero.Foundation.Patch;
using Bramero.Foundation.Security;
using Xunit;

namespace Game.Tests.Framework
{
    [Collection("Engine")]
    public class SecureTests
    {
        [Fact]
        public void Secure_ints_keep_their_value_under_random_keys()
        {
            // Random default keys, so the results below cannot depend on a fixed key.
            SecureInt32.MakeRandomDefaultKey();
            SecureUInt32.MakeRandomDefaultKey();
            SecureInt32 a = 40;
            a += 2;
            a++;
            // 40 + 2 + 1 = 43; then 43 * 2 = 86 and 43 % 3 = 1.
            Assert.Equal(43, (int)a);
            Assert.True(a > 42 && a == (SecureInt32)43 && a * 2 == (SecureInt32)86);
            Assert.Equal(1, a % 3);

            SecureUInt32 u = 7u;
            u = u * 3u - 1u;
            // 7 * 3 - 1 = 20, and 20 / 4 = 5.
            Assert.Equal(20u, (uint)u);
            Assert.True(u >= 20u && u / 4u == (SecureUInt32)5u);
        }

        [Fact]
        public void Equal_secure_uints_under_other_keys_share_a_hash()
        {
            SecureUInt32.DefaultKey = 1;
            SecureUInt32 before = 5u;
            SecureUInt32.DefaultKey = 2;
            // A value stored under key 1 must equal, and hash like, the same value under key 2, or
            // the set would not find it.
            Assert.Contains((SecureUInt32)5u, new System.Collections.Generic.HashSet<SecureUInt32> { before });
        }

        [Fact]
        public void Keystream_masks_and_restores_and_depends_on_the_key()
        {
            byte[] plain = Encoding.UTF8.GetBytes("table,row,value\n1,2,3\n");
            byte[] data = (byte[])plain.Clone();
            new PrngEncryptionProvider<XSP>(new XSP(), 42UL).ProcessBytes(data);
            Assert.NotEqual(plain, data);
            // The same seed gives the same keystream, so XORing twice restores the input.
            new PrngEncryptionProvider<XSP>(new XSP(), 42UL).ProcessBytes(data);
            Assert.Equal(plain, data);

            // Patch files: the key comes from a name, through FileEncryptionExtension.
            byte[] Mask(string key)
            {
                var b = (byte[])plain.Clone();
                PatchManager.Instance.MakeEncryptionProvider(key).ProcessBytes(b);
                return b;
            }
            // The same name always gives the same mask, and different names give different masks.
            Assert.Equal(Mask("a.bsv"), Mask("a.bsv"));
            Assert.NotEqual(Mask("a.bsv"), Mask("b.bsv"));
            Assert.NotEqual(plain, Mask("a.bsv"));
        }
    }
}
