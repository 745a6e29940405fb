/*
 * Checks that a buffered cipher keeps back input too short to fill a block and puts it in front of
 * the next call's input. The wrapped cipher works on 4-byte blocks and XORs each byte with 0x5A,
 * so the expected output is easy to work out.
 */
using System;
using System.Linq;
using Xunit;

namespace Tests.Part
{
    /// <summary>A 4-byte block cipher that XORs each byte with 0x5A.</summary>
    public class XorBlockCipher : IStreamProcessor
    {
        public int GetBlockSize() { return 4; }

        public void Initialize(bool forEncryption, CipherParameters parameters) { }

        public int ProcessBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
        {
            for (int index = 0; index < 4; index++)
                output[outputOffset + index] = (byte)(input[inputOffset + index] ^ 0x5A);
            return 4;
        }
    }

    public class BufferedBlockCipherTests
    {
        [Fact]
        public void HeldBytesJoinTheNextCallsInput()
        {
            byte[] input = Enumerable.Range(1, 9).Select(b => (byte)b).ToArray();
            byte[] output = new byte[16];
            var cipher = new BufferedBlockCipher(new XorBlockCipher());
            cipher.Initialize(true, null);

            // Three bytes are less than one 4-byte block, so the call writes nothing and keeps all
            // three.
            Assert.Equal(0, cipher.TransformBlock(input, 0, 3, output, 0));
            // The 6 new bytes join the 3 kept ones to make 9, which gives two whole blocks (8
            // bytes) at offset 0, with 1 byte still kept.
            Assert.Equal(8, cipher.TransformBlock(input, 3, 6, output, 0));

            // Each output byte is the input byte XOR 0x5A, so 1 becomes 0x5B; the output must
            // match the first eight inputs in order.
            Assert.Equal(input.Take(8).Select(b => (byte)(b ^ 0x5A)), output.Take(8));
        }
    }
}
