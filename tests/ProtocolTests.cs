/*
 * Checks the UDP_tool framing helpers against how frames are sent and received: a frame is a
 * 10-byte structHeader, a marshalled body and 3 check bytes. The local Frame and IsSelfData
 * helpers rebuild both sides. The tests use them for a round trip, a single changed byte, the
 * header and body split, and the struct sizes. The size theory takes each parser branch's
 * candidate structs from Branches and fails when two different structs marshal to the same length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Struct_test;
using Xunit;
using 上位机控制程序1;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Tests
{
    public class ProtocolTests
    {
        private const int networkData_size = 10; // UDP.networkData_size

        // The check UDP.isSelfData applies to a received frame (header + body + 3-byte check code).
        private static bool IsSelfData(byte[] bytes)
        {
            // The check code is recomputed over everything before the 3 trailing bytes, which for
            // a 17-byte frame is bytes 0 to 13. Only crc[1] and crc[2] are compared, against the
            // last two frame bytes, along with the head byte 0x55.
            byte[] crc = UDP_tool.getCheckCode(UDP_tool.byteCut(bytes, 0, bytes.Length - 3));
            return bytes[0] == 0x55 && crc[2] == bytes[bytes.Length - 1] && crc[1] == bytes[bytes.Length - 2];
        }

        // A frame as UDP.send builds it.
        private static byte[] Frame(structHeader header, object body)
        {
            // Head is set here so callers need not fill it in; without it IsSelfData rejects the
            // frame.
            header.Head = 0x55;
            byte[] frame = UDP_tool.byteMerger(UDP_tool.StructToBytes(header), UDP_tool.StructToBytes(body));
            // The check code covers header plus body, so it is computed after the merge and
            // appended.
            return UDP_tool.byteMerger(frame, UDP_tool.getCheckCode(frame));
        }

        [Fact]
        public void A_frame_built_as_send_builds_it_passes_the_receive_check_and_a_changed_byte_fails_it()
        {
            structHeader header = new structHeader { Function_code = (byte)Gongneng.input_volume, chx = 2, Status_code = (byte)Responsed.Run };
            byte[] frame = Frame(header, new vol_data { vol = -6.5f });

            // A 10-byte header, a 4-byte vol_data body and 3 check bytes give 17.
            Assert.Equal(10 + 4 + 3, frame.Length);
            Assert.True(IsSelfData(frame));
            // One bit is flipped in each header or body byte in turn, and every such change must
            // fail the check. Byte 0 fails the head test; the others must alter crc[1] or crc[2].
            // The check bytes themselves are not touched.
            for (int i = 0; i < frame.Length - 3; i++)
            {
                byte[] changed = (byte[])frame.Clone();
                changed[i] ^= 0x10;
                Assert.False(IsSelfData(changed), "changed byte " + i);
            }
        }

        [Fact]
        public void A_received_body_comes_back_as_the_struct_that_was_sent()
        {
            structHeader header = new structHeader { Function_code = (byte)Gongneng.input_delay, chx = 3, in_out_flag = (byte)in_out_flag.Output, Link = 0x0C };
            byte[] frame = Frame(header, new delay_data { delay = 1.25f });

            structHeader got = (structHeader)UDP_tool.BytesToStuct(frame.Take(networkData_size).ToArray(), typeof(structHeader));
            // byteCut takes a start and a length: the body starts at offset 10, and its length is
            // the frame length minus 10 header and 3 check bytes, here 17 - 13 = 4.
            delay_data body = (delay_data)UDP_tool.BytesToStuct(UDP_tool.byteCut(frame, networkData_size, frame.Length - 13), typeof(delay_data));

            Assert.Equal(header.Function_code, got.Function_code);
            Assert.Equal(header.chx, got.chx);
            Assert.Equal(header.in_out_flag, got.in_out_flag);
            Assert.Equal(header.Link, got.Link);
            Assert.Equal(1.25f, body.delay);
        }

        [Fact]
        public void A_reply_names_its_channel_and_the_channels_linked_to_it()
        {
            // The link mask of a header (LinkFunction.getLinkNum) has bit n for channel n.
            UDP_tool.getTDsforheader(new structHeader { chx = 1, Link = 0b1001 });
            // getTDsforheader leaves its result in the static UDP_tool.TDs, so it is read right
            // after the call. With chx = 1 and mask 0b1001 (bits 0 and 3) the list is 0, 1, 3:
            // ascending, with the reply's own channel included.
            Assert.Equal(new[] { 0, 1, 3 }, UDP_tool.TDs);
        }

        [Fact]
        public void The_frame_parts_have_the_sizes_UDP_cuts_them_at()
        {
            // The first 10 bytes of a frame are read as the header, so both header structs must
            // marshal to exactly that size.
            Assert.Equal(networkData_size, Marshal.SizeOf(typeof(networkData)));
            Assert.Equal(networkData_size, Marshal.SizeOf(typeof(structHeader)));
            Assert.Equal(75, Marshal.SizeOf(typeof(Basic_information)));
        }

        // The structs each branch of RD_All.setSync / setBasc tells apart by Marshal.SizeOf ==
        // body.Length, together with the parsers tried before the branch.
        public static IEnumerable<object[]> Branches()
        {
            // These parsers are tried ahead of the sync branches, so their sizes count against
            // every sync branch.
            Type[] beforeSync = { typeof(SynData_Active), typeof(SynData_Flow_n) };
            Type[] whole = { typeof(Syncdata_44), typeof(Syncdata_44_114), typeof(Syncdata_44_IAG), typeof(Syncdata_44_115), typeof(Syncdata_44_116),
                typeof(Syncdata_Ixratra), typeof(SynData_Ixratra117), typeof(SynData_Fentetro118), typeof(SynData_GALVEMEX), typeof(SynData_DD) };
            // Tried ahead of the basc branches, for the same reason.
            Type[] beforeBasc = { typeof(Heart_Inf_Active), typeof(Heart_Inf_Whole117), typeof(Heart_Inf_Whole118), typeof(Heart_Inf_118Plus),
                typeof(Heart_Inf_Q12F), typeof(T_V_I_C_F_information_44) };
            var branches = new Dictionary<string, Type[]>
            {
                ["sync 101/102"] = beforeSync.Concat(new[] { typeof(Syncdata_1To1_2), typeof(Syncdata_g), typeof(Synchronous_data), typeof(Synchronous_data1), typeof(Synchronous_data_hs13) }).Concat(whole).ToArray(),
                ["sync 103"] = beforeSync.Concat(new[] { typeof(Syncdata_400_100), typeof(Synchronous_data_hs13), typeof(Syncdata_Q12D), typeof(SynData_AT1800D) }).Concat(whole).ToArray(),
                ["sync 104/204/404"] = beforeSync.Concat(whole).ToArray(),
                ["sync 202"] = beforeSync.Concat(new[] { typeof(SynData_LT110C_A), typeof(SynData_FDBLC), typeof(SynData_DK), typeof(SynData_ADK), typeof(Syncdata_M_One) }).Concat(whole).ToArray(),
                ["sync 203"] = beforeSync.Concat(new[] { typeof(Syncdata_44), typeof(Syncdata_YW23), typeof(YW_Syn23) }).ToArray(),
                ["sync 206"] = beforeSync.Concat(new[] { typeof(SynData_LND118) }).ToArray(),
                ["sync 302"] = beforeSync.Concat(new[] { typeof(Syncdata_Q12F) }).ToArray(),
                ["basc 101/102"] = beforeBasc.Concat(new[] { typeof(Heart_Inf_1To1_2), typeof(T_V_information_g), typeof(T_V_I_C_F_information), typeof(T_Inf_400_100) }).ToArray(),
                ["basc 202"] = beforeBasc.Concat(new[] { typeof(Heart_Inf_M_One) }).ToArray(),
            };
            // One theory case per branch: its name and its candidate types.
            return branches.Select(b => new object[] { b.Key, b.Value });
        }

        [Theory]
        [MemberData(nameof(Branches))]
        public void Each_parser_branch_tells_its_structs_apart_by_size(string branch, Type[] candidates)
        {
            // RD_44.setHeart_Inf118 also takes a body 4 bytes short of its struct.
            var claims = candidates.SelectMany(t => t == typeof(Heart_Inf_Whole118)
                ? new[] { (t, Marshal.SizeOf(t)), (t, Marshal.SizeOf(t) - 4) }
                : new[] { (t, Marshal.SizeOf(t)) });
            // Claims are grouped by size. A group is a collision only when it holds more than one
            // distinct type, so one type claiming the same size twice is not reported.
            var collisions = claims.GroupBy(c => c.Item2).Where(g => g.Select(c => c.Item1).Distinct().Count() > 1)
                .Select(g => g.Key + " bytes: " + string.Join(", ", g.Select(c => c.Item1.Name))).ToList();
            Assert.True(collisions.Count == 0, branch + ": " + string.Join("; ", collisions));
        }
    }
}
