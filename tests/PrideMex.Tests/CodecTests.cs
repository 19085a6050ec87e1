using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Talrotro;
using Xunit;
using Process = PrideMex.Hosting.Sandbox.Process.Schemas;

namespace PrideMex.Tests
{
    public class CodecTests
    {
        static byte[] Encode(Talrotrolp.Bravelor.impl.infr.codec.encodeable.Encodeable message)
        {
            using (var stream = new MemoryStream())
            {
                CodecUtil.BerEncode(stream, message);
                return stream.ToArray();
            }
        }

        static Process.Request CreateRequest()
        {
            var request = new Process.Request();
            request.Create = new Process.CreateRequest { applicationCookie = "cookie-1" };
            var args = request.Create.appArgs;
            args.progId = "SAMPLE.APP";
            args.uiThreadId = -42;
            args.userTime = 1234567890123L;
            args.isOfficeApp = true;
            args.colorPalette.Add(0xFFFFFF);
            args.colorPalette.Add(-1);
            args.inputProperties.Add(new Process.InputProperty { name = "Mnemonic", value = "ABC" });
            args.inputProperties.Add(new Process.InputProperty { name = "Luw", value = "7" });
            request.Create.description.progId = "SAMPLE.APP";
            request.Create.description.isDevApp = true;
            return request;
        }

        [Fact]
        public void ChoiceWithNestedSequencesAndListsRoundTrips()
        {
            var decoded = new Process.Request();
            CodecUtil.BerDecode(decoded, Encode(CreateRequest()));

            Assert.Equal(Process.Request.SelectionId.Create, (Process.Request.SelectionId)decoded.selectionId());
            var args = decoded.Create.appArgs;
            Assert.Equal("cookie-1", decoded.Create.applicationCookie);
            Assert.Equal("SAMPLE.APP", args.progId);
            Assert.Equal(-42, args.uiThreadId);
            Assert.Equal(1234567890123L, args.userTime);
            Assert.True(args.isOfficeApp);
            Assert.False(args.isBlurApp);
            Assert.Equal(new[] { 0xFFFFFF, -1 }, args.colorPalette);
            Assert.Equal(new[] { "Mnemonic=ABC", "Luw=7" }, args.inputProperties.Select(p => p.name + "=" + p.value));
            Assert.True(decoded.Create.description.isDevApp);
        }

        [Fact]
        public void ByteArraysNullablesAndDoublesRoundTrip()
        {
            var init = new Process.SetAppInitArgsRequest { applicationCookie = "c" };
            init.additionalArgs.Add(new Process.Message { header = new byte[] { 1, 200 }, body = new byte[300] });
            var decodedInit = new Process.SetAppInitArgsRequest();
            CodecUtil.BerDecode(decodedInit, Encode(init));
            Assert.Equal(new byte[] { 1, 200 }, decodedInit.additionalArgs.Single().header);
            Assert.Equal(300, decodedInit.additionalArgs.Single().body.Length);

            var create = new PrideMex.Hosting.Office.CreateApplication { ProgId = "P", ParentHwnd = 0x10002L };
            var decodedCreate = new PrideMex.Hosting.Office.CreateApplication();
            CodecUtil.BerDecode(decodedCreate, Encode(create));
            Assert.Equal(0x10002L, decodedCreate.ParentHwnd);
            Assert.Null(decodedCreate.Flags);

            var hit = new PrideMex.Hosting.Schemas.ReportHitAndSetLastAccessDateRequest { progId = "P", now = 45000.125 };
            var decodedHit = new PrideMex.Hosting.Schemas.ReportHitAndSetLastAccessDateRequest();
            CodecUtil.BerDecode(decodedHit, Encode(hit));
            Assert.Equal(45000.125, decodedHit.now);
        }

        [Fact]
        public void DoublesInTheOtherBerRealFormsDecode()
        {
            var hit = new PrideMex.Hosting.Schemas.ReportHitAndSetLastAccessDateRequest { progId = "P", now = 129.0 };
            byte[] encoded = Encode(hit);
            // 129 is written as 0x80, exponent 0, mantissa 00 81; the forms below are the same
            // kind of value as other BER writers put them.
            var forms = new Dictionary<double, byte[]>
            {
                { 129.0, new byte[] { 3, 0x80, 0, 0x81 } },                 // mantissa with its top bit set
                { 258.0, new byte[] { 3, 0x84, 0, 0x81 } },                 // scale factor 1
                { 1032.0, new byte[] { 3, 0x90, 1, 0x81 } },                // base 8, exponent 1
                { 129.0 * 65536, new byte[] { 5, 0xA3, 1, 4, 0, 0x81 } }    // base 16, exponent in a long form
            };
            byte[] written = { 4, 0x80, 0, 0, 0x81 };
            int at = Enumerable.Range(0, encoded.Length - written.Length).Single(i => encoded.Skip(i).Take(written.Length).SequenceEqual(written));
            foreach (var form in forms)
            {
                byte[] data = encoded.Take(at).Concat(form.Value).Concat(encoded.Skip(at + written.Length)).ToArray();
                var decoded = new PrideMex.Hosting.Schemas.ReportHitAndSetLastAccessDateRequest();
                CodecUtil.BerDecode(decoded, data);
                Assert.Equal(form.Key, decoded.now);
            }
        }

        [Fact]
        public void TruncatedBytesFailToDecode()
        {
            byte[] data = Encode(CreateRequest());
            Array.Resize(ref data, data.Length / 2);
            Assert.ThrowsAny<Exception>(() => CodecUtil.BerDecode(new Process.Request(), data));
        }

        [Fact]
        public void PlainTextDumpNamesEachAttribute()
        {
            var rule = new PrideMex.Hosting.Sandbox.Schemas.Rule { SubSystem = 2, Semantics = 3 };
            string text = Talrotrolp.Bravelor.impl.infr.codec.encodeable.PlainTextEncoderUtil.encodeToString(rule);
            Assert.Equal("[SubSystem = 2 Semantics = 3 Pattern = '']", text);
        }

        [Fact]
        public void XmlRoundTrips()
        {
            var rule = new PrideMex.Hosting.Sandbox.Schemas.Rule { SubSystem = 2, Semantics = 3, Pattern = @"C:\apps\*" };
            using (var stream = new MemoryStream())
            {
                CodecUtil.XmlEncode(stream, rule);
                var decoded = CodecUtil.XmlDecode<PrideMex.Hosting.Sandbox.Schemas.Rule>(stream.ToArray());
                Assert.Equal(@"C:\apps\*", decoded.Pattern);
                Assert.Equal(3, decoded.Semantics);
            }
        }
    }
}
