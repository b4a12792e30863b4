// Terrain: four textures blended by the vertex's texture weights and lit by its normal.
float4x4 xWorld;
float4x4 xView;
float4x4 xProjection;
Texture xTexture0;
Texture xTexture1;
Texture xTexture2;
Texture xTexture3;

static const float3 LightDirection = float3(-0.5f, -0.5f, -0.7071f);
static const float Ambient = 0.3f;

sampler Sampler0 = sampler_state { texture = <xTexture0>; magfilter = LINEAR; minfilter = LINEAR; mipfilter = LINEAR; AddressU = wrap; AddressV = wrap; };
sampler Sampler1 = sampler_state { texture = <xTexture1>; magfilter = LINEAR; minfilter = LINEAR; mipfilter = LINEAR; AddressU = wrap; AddressV = wrap; };
sampler Sampler2 = sampler_state { texture = <xTexture2>; magfilter = LINEAR; minfilter = LINEAR; mipfilter = LINEAR; AddressU = wrap; AddressV = wrap; };
sampler Sampler3 = sampler_state { texture = <xTexture3>; magfilter = LINEAR; minfilter = LINEAR; mipfilter = LINEAR; AddressU = wrap; AddressV = wrap; };

struct MultiTexturedVertexToPixel
{
    float4 Position : POSITION;
    float3 Normal : TEXCOORD0;
    float4 TexWeights : TEXCOORD1;
    float2 TexCoords : TEXCOORD2;
};

// VertexMultitextured: position, normal, and the texture weights as the first texture coordinate.
MultiTexturedVertexToPixel MultiTexturedVS(float4 inPosition : POSITION, float3 inNormal : NORMAL, float4 inTexWeights : TEXCOORD0)
{
    MultiTexturedVertexToPixel output;
    float4 worldPosition = mul(inPosition, xWorld);
    output.Position = mul(mul(worldPosition, xView), xProjection);
    output.Normal = mul(inNormal, (float3x3)xWorld);
    output.TexWeights = inTexWeights;
    // The textures repeat every eight cells.
    output.TexCoords = worldPosition.xy / 8;
    return output;
}

float4 MultiTexturedPS(MultiTexturedVertexToPixel input) : COLOR0
{
    float lighting = saturate(saturate(dot(normalize(input.Normal), -LightDirection)) + Ambient);
    float4 color = tex2D(Sampler0, input.TexCoords) * input.TexWeights.x;
    color += tex2D(Sampler1, input.TexCoords) * input.TexWeights.y;
    color += tex2D(Sampler2, input.TexCoords) * input.TexWeights.z;
    color += tex2D(Sampler3, input.TexCoords) * input.TexWeights.w;
    color.rgb *= lighting;
    return color;
}

technique MultiTextured
{
    pass Pass0
    {
        VertexShader = compile vs_2_0 MultiTexturedVS();
        PixelShader = compile ps_2_0 MultiTexturedPS();
    }
}
